public class ChessPiecesManager : Singleton<ChessPiecesManager>
{
    public bool GetJinShowBool() { throw new System.NotImplementedException("D"); }
}
