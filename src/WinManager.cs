public class WinManager : Singleton<WinManager>
{
    public void WinGame(ChessPiecesType winner) { throw new System.NotImplementedException("D"); }
}
