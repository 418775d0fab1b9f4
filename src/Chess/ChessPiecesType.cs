/// <summary>
/// 棋子类型 Error表示棋盘外
/// </summary>
public enum ChessPiecesType
{
    None,
    Black,
    White,
    Error,
}
