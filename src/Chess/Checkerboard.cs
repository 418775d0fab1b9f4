/*
 * Holds the board as a map from position to point, keeping the caller's dictionary itself, not a
 * copy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 棋盘 所有点按位置存放
/// </summary>
public class Checkerboard
{
    public Dictionary<Vector3, ChessPieces> mAllChessPiecesDic;

    public Checkerboard(Dictionary<Vector3, ChessPieces> dic)
    {
        this.mAllChessPiecesDic = dic;
    }
}
