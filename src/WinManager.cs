/*
 * Sends one win report per game with the winner's colour as an int; Init rearms it for the next
 * game.
 */
using Protocol.Code;

/// <summary>
/// 胜负 每局只向服务端报告一次
/// </summary>
public class WinManager : Singleton<WinManager>
{
    private bool isReport;

    public void Init()
    {
        isReport = false;
    }

    /// <summary>
    /// 报告胜方的棋子颜色
    /// </summary>
    public void WinGame(ChessPiecesType winner)
    {
        if (isReport)
        {
            return;
        }
        isReport = true;
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.WIN_C, (int)winner);
    }
}
