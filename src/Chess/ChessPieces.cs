/*
 * Pairs one board position with what occupies it; the Error type marks a position off the board.
 */
using UnityEngine;

/// <summary>
/// 棋盘上的一个点
/// </summary>
public class ChessPieces
{
    public Vector3 mPos;
    public ChessPiecesType mChessType;

    public ChessPieces(Vector3 pos, ChessPiecesType chessType)
    {
        this.mPos = pos;
        this.mChessType = chessType;
    }
}
