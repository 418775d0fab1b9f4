/*
 * Keeps a 15 by 15 grid of points as a dictionary from position to piece. It snaps touch positions
 * to the nearest point, records and takes back single moves, and judges each placed stone for a
 * five or a forbidden shape. Init must run first, because it fills the grid and the bounds that
 * every later lookup reads; after Clear the board is gone until Init runs again. Judging starts at
 * CheckPlayerChessIsWin, which asks the overline, five, double-three and double-four helpers in
 * that order. Each helper walks out from the placed point one spacing at a time through eight
 * neighbour lookups, which return a point's piece type, or Error for a point off the grid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one board at a time. The neighbour and pattern helpers are private and read mCheckerboard
/// and checkerDistance directly, so none of them works before Init has built the board.
/// </summary>
public class CheckerboardManager : Singleton<CheckerboardManager>
{
    /// <summary>
    /// Built by InitCheckerboard. Its mAllChessPiecesDic has one entry per grid point, keyed by the
    /// exact Vector3 with z 0, and the field is null again after Clear.
    /// </summary>
    Checkerboard mCheckerboard;
    /// <summary>
    /// Spacing between neighbouring points, set to 1 in InitCheckerboard. Every neighbour step, the
    /// bounds and the snapping radius in ComputeDownChessPiecesPos are measured in it, so the keys
    /// run 0 to 14 on each axis.
    /// </summary>
    float checkerDistance;
    /// <summary>
    /// Both maxima become the last grid coordinate plus one spacing, 14 + 1 = 15. Together with
    /// -checkerDistance as the low edge they set the range tested in
    /// MCheckChessPicecsIsOverstepTheBoundary.
    /// </summary>
    float maxXValue;
    float maxYValue;
    /// <summary>
    /// Last position and type passed to RecordChessMsg, read by ReturnChess. A type of None means
    /// there is no move to take back.
    /// </summary>
    Vector3 returnChessPos;
    ChessPiecesType returnChessType;

    /// <summary>
    /// Builds the grid and empties the undo record. This must run before any other public member,
    /// since all of them read mCheckerboard or the bounds, and it must run again after Clear.
    /// </summary>
    public void Init()
    {
        InitCheckerboard();
        returnChessPos = Vector3.zero;
        returnChessType = ChessPiecesType.None;
    }

    /// <summary>
    /// Fills the dictionary column by column: 15 values of x, each paired with 15 values of y,
    /// giving 225 points from (0, 0) to (14, 14), all with z 0.
    /// </summary>
    void InitCheckerboard()
    {
        checkerDistance = 1;
        Dictionary<Vector3, ChessPieces> mDictionary = new Dictionary<Vector3, ChessPieces>();
        // Starting one spacing below zero lets the increment at the top of each loop give 0 as the
        // first coordinate.
        float x = -checkerDistance;
        float y = -checkerDistance;
        int pointCount = 15;

        for (int xIndex = 0; xIndex < pointCount; xIndex++)
        {
            x = x + checkerDistance;
            // On the last column x is 14, so maxXValue becomes 15. The inner loop does the same
            // for maxYValue on the last row.
            if (xIndex == pointCount - 1)
            {
                maxXValue = x;
                maxXValue += checkerDistance;
            }
            // y restarts for every column. Without this reset the second column would continue
            // upward from 15 and fall outside the bounds.
            y = -checkerDistance;
            for (int yIndex = 0; yIndex < pointCount; yIndex++)
            {
                y = y + checkerDistance;
                if (yIndex == pointCount - 1)
                {
                    maxYValue = y;
                    maxYValue += checkerDistance;
                }

                Vector3 pos = new Vector3(x, y, 0);
                ChessPieces chessPieces = new ChessPieces(pos, ChessPiecesType.None);
                // Each (x, y) pair occurs once, so Add never meets a duplicate key, which would
                // throw.
                mDictionary.Add(pos, chessPieces);
            }
        }

        // The rest of the class reads and writes pieces only through this board's
        // mAllChessPiecesDic.
        mCheckerboard = new Checkerboard(mDictionary);
    }

    /// <summary>
    /// 检测棋子摆放位置是否超出棋盘边界
    /// </summary>
    /// <returns><c>true</c>, if chess picecs checked, <c>false</c> otherwise.</returns>
    /// <param name="pos">Position.</param>
    public bool MCheckChessPicecsIsOverstepTheBoundary(Vector3 pos)
    {
        // The allowed range is -1 to 15 inclusive on both axes, one spacing beyond the grid on
        // each side. A point such as (15, 3) therefore passes here although it is no grid key, so
        // callers that need a real point also test ContainsKey. z is not looked at.
        if (pos.x > maxXValue || pos.x < -checkerDistance || pos.y > maxYValue || pos.y < -checkerDistance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 计算落子点位置
    /// </summary>
    /// <returns>The down chess pieces position.</returns>
    /// <param name="inputPos">Input position.</param>
    public Vector3 ComputeDownChessPiecesPos(Vector3 inputPos)
    {
        // Input past the bounds gets the point (-1, -1, 0). No grid key has negative coordinates,
        // so CheckNowPosIsCanDownChess reports -1 for it.
        if (MCheckChessPicecsIsOverstepTheBoundary(inputPos))
        {
            return new Vector3(-1, -1, 0);
        }
        // If no grid point lies strictly within one spacing, the non-grid point (-1, -1, 0) is
        // returned, as for a touch out of bounds.
        Vector3 pos = new Vector3(-1, -1, 0);
        

        // Gathers every grid point strictly closer than one spacing to the input. Example: input
        // (3.2, 4.1, 0) keeps (3, 4) at about 0.22, (4, 4) at about 0.81 and (3, 5) at about 0.92,
        // but not (4, 5) at about 1.20.
        List<Vector3> tmpPosList = new List<Vector3>();
        foreach (var item in mCheckerboard.mAllChessPiecesDic.Keys)
        {
            // Vector3.Distance also counts z, and every key has z 0. An input whose z is 1 or more
            // in size therefore matches no point and gets (-1, -1, 0).
            float distance = Vector3.Distance(inputPos, item);
            if (distance < checkerDistance)
            {
                tmpPosList.Add(item);
            }
        }

        if (tmpPosList.Count > 0)
        {
            List<float> disList = new List<float>();
            // The candidates are distinct dictionary keys, so disDic.Add cannot meet a duplicate.
            Dictionary<Vector3, float> disDic = new Dictionary<Vector3, float>();
            for (int i = 0; i < tmpPosList.Count; i++)
            {
                float dis = Vector3.Distance(tmpPosList[i], inputPos);
                disList.Add(dis);
                disDic.Add(tmpPosList[i], dis);
            }

            // An ascending sort puts the smallest distance at disList[0], which is the only
            // element used afterwards.
            disList.Sort((x, y) =>
            {
                return x.CompareTo(y);
            });

            // Picks the candidate whose stored distance equals the smallest. On a tie, such as
            // input (3.5, 4, 0), which lies 0.5 from both (3, 4) and (4, 4), the first key met
            // while enumerating disDic wins. In the example above this picks (3, 4).
            foreach (var item in disDic.Keys)
            {
                if (disList[0] == disDic[item])
                {
                    pos = item;
                    break;
                }
            }
        }

        // A found point is the dictionary's own key, so it matches exactly when passed on to
        // CheckNowPosIsCanDownChess, RecordChessMsg or ActiveSelectFarm.
        return pos;
    }

    /// <summary>
    /// 检测当前点是否可以落子
    /// </summary>
    /// <returns>The now position is can down chess.</returns>
    /// <param name="chessPos">Chess position.</param>
    public int CheckNowPosIsCanDownChess(Vector3 chessPos)
    {
        // Returns 1 for an empty grid point, 0 for a point holding any other type, and -1 for a
        // position that is no key, such as the (-1, -1, 0) from ComputeDownChessPiecesPos. The
        // dictionary compares keys with Vector3.Equals, which is exact per component, so only a
        // position equal to a key down to the last bit is found.
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(chessPos))
        {
            if (mCheckerboard.mAllChessPiecesDic[chessPos].mChessType == ChessPiecesType.None)
            {
                return 1;
            }
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// 记录棋子信息
    /// </summary>
    /// <param name="chessPos">Chess position.</param>
    /// <param name="chessPiecesType">Chess pieces type.</param>
    public void RecordChessMsg(Vector3 chessPos, ChessPiecesType chessPiecesType)
    {
        // Any type is accepted here, including None, which is how ReturnChess clears a point.
        // Nothing here checks that the point was empty; CheckNowPosIsCanDownChess answers that.
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(chessPos))
        {
            // This assignment compiles only because the dictionary value is a reference type, so
            // the stored piece is changed in place and no write-back is needed.
            mCheckerboard.mAllChessPiecesDic[chessPos].mChessType = chessPiecesType;
            // Every successful call overwrites the undo record, so only the most recent change can
            // be taken back.
            returnChessPos = chessPos;
            returnChessType = chessPiecesType;
        }
        else
        {
            // An unknown position changes neither the board nor the undo record.
            Debug.LogError("chess pos is error");
        }
    }

    /// <summary>
    /// 棋子悔棋
    /// </summary>
    public void ReturnChess()
    {
        // Takes back one move only. The undo calls RecordChessMsg with None, which also sets
        // returnChessType to None. A second call in a row therefore falls to the log branch until
        // another stone is recorded.
        if (returnChessType != ChessPiecesType.None)
        {
            RecordChessMsg(returnChessPos, ChessPiecesType.None);
        }
        else
        {
            GameStartManager.DebugLog("无法悔棋");
        }
    }

    //激活指定位置显示
    public void ActiveSelectFarm(Vector3 chessPos)
    {
        // Only an empty grid point (result 1) is passed on to WQZControl.Instance.SetBiaoPos.
        // Occupied points and positions that are no key do nothing.
        if (CheckNowPosIsCanDownChess(chessPos) == 1)
        {
            WQZControl.Instance.SetBiaoPos(chessPos);
        }
    }

    /// <summary>
    /// Empties the dictionary and drops the board. Afterwards every member that reads mCheckerboard
    /// throws a NullReferenceException until Init builds a new board. A second Clear does nothing
    /// because of the null test. The bounds and the undo record are left as they were.
    /// </summary>
    public void Clear()
    {
        if (mCheckerboard != null)
        {
            mCheckerboard.mAllChessPiecesDic.Clear();
            mCheckerboard = null;
        }
    }

    #region 检测每一子落点位置8个可能点棋子类型

    /// <summary>
    /// Type of the point one spacing in +y from the given point. Error stands for a point past the
    /// bounds or not on the grid, so it never equals a stone colour or None, and every pattern that
    /// needs an empty point fails at the edge. Example: from (3, 14) the target (3, 15) passes the
    /// bounds test but is no key, so the result is Error.
    /// </summary>
    ChessPiecesType CheckShang1(Vector3 selfChessPos)
    {
        Vector3 pos = selfChessPos;
        pos.y += checkerDistance;
        // The bounds test runs first. Every key lies inside the bounds, so anything rejected here
        // would also be missing from the dictionary.
        if (MCheckChessPicecsIsOverstepTheBoundary(pos))
        {
            return ChessPiecesType.Error;
        }
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(pos))
        {
            return mCheckerboard.mAllChessPiecesDic[pos].mChessType;
        }
        else
        {
            return ChessPiecesType.Error;
        }
    }

    /// <summary>
    /// Same lookup as CheckShang1, one step at (+x, +y). It is paired with CheckXiaZuo6 to walk the
    /// rising diagonal.
    /// </summary>
    ChessPiecesType CheckShangYou2(Vector3 selfChessPos)
    {
        Vector3 pos = selfChessPos;
        pos.x += checkerDistance;
        pos.y += checkerDistance;
        if (MCheckChessPicecsIsOverstepTheBoundary(pos))
        {
            return ChessPiecesType.Error;
        }
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(pos))
        {
            return mCheckerboard.mAllChessPiecesDic[pos].mChessType;
        }
        else
        {
            return ChessPiecesType.Error;
        }
    }

    /// <summary>
    /// Same lookup one step at +x. It is paired with CheckZuo7 to walk the horizontal line.
    /// </summary>
    ChessPiecesType CheckYou3(Vector3 selfChessPos)
    {
        Vector3 pos = selfChessPos;
        pos.x += checkerDistance;
        if (MCheckChessPicecsIsOverstepTheBoundary(pos))
        {
            return ChessPiecesType.Error;
        }
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(pos))
        {
            return mCheckerboard.mAllChessPiecesDic[pos].mChessType;
        }
        else
        {
            return ChessPiecesType.Error;
        }
    }

    /// <summary>
    /// Same lookup one step at (+x, -y). It is paired with CheckZuoShang8 to walk the falling
    /// diagonal.
    /// </summary>
    ChessPiecesType CheckYouXia4(Vector3 selfChessPos)
    {
        Vector3 pos = selfChessPos;
        pos.x += checkerDistance;
        pos.y -= checkerDistance;
        if (MCheckChessPicecsIsOverstepTheBoundary(pos))
        {
            return ChessPiecesType.Error;
        }
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(pos))
        {
            return mCheckerboard.mAllChessPiecesDic[pos].mChessType;
        }
        else
        {
            return ChessPiecesType.Error;
        }
    }

    /// <summary>
    /// Same lookup one step at -y. It is the downward partner of CheckShang1 on the vertical line.
    /// </summary>
    ChessPiecesType CheckXia5(Vector3 selfChessPos)
    {
        Vector3 pos = selfChessPos;
        pos.y -= checkerDistance;
        if (MCheckChessPicecsIsOverstepTheBoundary(pos))
        {
            return ChessPiecesType.Error;
        }
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(pos))
        {
            return mCheckerboard.mAllChessPiecesDic[pos].mChessType;
        }
        else
        {
            return ChessPiecesType.Error;
        }
    }

    /// <summary>
    /// Same lookup one step at (-x, -y), the lower end of the rising diagonal.
    /// </summary>
    ChessPiecesType CheckXiaZuo6(Vector3 selfChessPos)
    {
        Vector3 pos = selfChessPos;
        pos.x -= checkerDistance;
        pos.y -= checkerDistance;
        if (MCheckChessPicecsIsOverstepTheBoundary(pos))
        {
            return ChessPiecesType.Error;
        }
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(pos))
        {
            return mCheckerboard.mAllChessPiecesDic[pos].mChessType;
        }
        else
        {
            return ChessPiecesType.Error;
        }
    }

    /// <summary>
    /// Same lookup one step at -x, the left side of the horizontal line.
    /// </summary>
    ChessPiecesType CheckZuo7(Vector3 selfChessPos)
    {
        Vector3 pos = selfChessPos;
        pos.x -= checkerDistance;
        if (MCheckChessPicecsIsOverstepTheBoundary(pos))
        {
            return ChessPiecesType.Error;
        }
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(pos))
        {
            return mCheckerboard.mAllChessPiecesDic[pos].mChessType;
        }
        else
        {
            return ChessPiecesType.Error;
        }
    }

    /// <summary>
    /// Same lookup one step at (-x, +y), the upper end of the falling diagonal.
    /// </summary>
    ChessPiecesType CheckZuoShang8(Vector3 selfChessPos)
    {
        Vector3 pos = selfChessPos;
        pos.x -= checkerDistance;
        pos.y += checkerDistance;
        if (MCheckChessPicecsIsOverstepTheBoundary(pos))
        {
            return ChessPiecesType.Error;
        }
        if (mCheckerboard.mAllChessPiecesDic.ContainsKey(pos))
        {
            return mCheckerboard.mAllChessPiecesDic[pos].mChessType;
        }
        else
        {
            return ChessPiecesType.Error;
        }
    }

    #endregion

    #region 长连，五连，有形，无形，三三，四四，活三，死四等等规则检测

    ///////////////////////////////长连//////////////
    /// <summary>
    /// 检测是否有长连
    /// </summary>
    /// <returns>The have liu.</returns>
    /// <param name="selfChessPos">Self chess position.</param>
    /// <param name="pos">Position.</param>
    bool IsHaveLiu_shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // Tests the vertical line through selfChessPos for an overline of chessPiecesType. It
        // counts unbroken stones above, up to five, then unbroken stones below. The placed point
        // itself is never read, so the result is the same whether or not its stone is recorded
        // yet. pos serves as the walking cursor and is left wherever the walk stopped.
        pos = selfChessPos;

        //检测上下方向
        int sameCount = 0;
        // After each match pos moves one step up, so the next CheckShang1 looks one point further.
        // The first point that does not match, whether empty, the other colour or Error, ends this
        // side.
        if (CheckShang1(pos) == chessPiecesType)
        {
            sameCount++;
            pos.y += checkerDistance;
            if (CheckShang1(pos) == chessPiecesType)
            {
                sameCount++;
                pos.y += checkerDistance;
                if (CheckShang1(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.y += checkerDistance;
                    if (CheckShang1(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.y += checkerDistance;
                        if (CheckShang1(pos) == chessPiecesType)
                        {
                            sameCount++;
                            // Five in a row above already make six with the placed stone, so the
                            // lower side is not read.
                            return true;
                        }
                    }
                }
            }
        }

        // The downward walk restarts from the placed point, while sameCount keeps the upward
        // total.
        pos = selfChessPos;
        if (CheckXia5(pos) == chessPiecesType)
        {
            sameCount++;
            pos.y -= checkerDistance;
            if (CheckXia5(pos) == chessPiecesType)
            {
                sameCount++;
                pos.y -= checkerDistance;
                if (CheckXia5(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.y -= checkerDistance;
                    if (CheckXia5(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.y -= checkerDistance;
                        if (CheckXia5(pos) == chessPiecesType)
                        {
                            sameCount++;
                            return true;
                        }
                    }
                }
            }
        }

        // Five or more others across both sides. Example: two above and three below make six with
        // the new stone, three and three make seven.
        if (sameCount >= 5)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 检测是否有长连
    /// </summary>
    /// <returns>The have liu.</returns>
    /// <param name="selfChessPos">Self chess position.</param>
    /// <param name="pos">Position.</param>
    bool IsHaveLiu_shangyou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // Same overline test as IsHaveLiu_shang1 along the rising diagonal. It steps (+x, +y)
        // first, then (-x, -y) from the placed point, and adds both counts.
        pos = selfChessPos;

        //检测右上左下方向
        int sameCount = 0;
        if (CheckShangYou2(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x += checkerDistance;
            pos.y += checkerDistance;
            if (CheckShangYou2(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
                pos.y += checkerDistance;
                if (CheckShangYou2(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x += checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckShangYou2(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x += checkerDistance;
                        pos.y += checkerDistance;
                        if (CheckShangYou2(pos) == chessPiecesType)
                        {
                            sameCount++;
                            return true;
                        }
                    }
                }
            }
        }

        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x -= checkerDistance;
            pos.y -= checkerDistance;
            if (CheckXiaZuo6(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
                pos.y -= checkerDistance;
                if (CheckXiaZuo6(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x -= checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckXiaZuo6(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x -= checkerDistance;
                        pos.y -= checkerDistance;
                        if (CheckXiaZuo6(pos) == chessPiecesType)
                        {
                            sameCount++;
                            return true;
                        }
                    }
                }
            }
        }

        // Example: two stones up-right and three down-left give 5, so with the placed stone the
        // diagonal holds six.
        if (sameCount >= 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测是否有长连
    /// </summary>
    /// <returns>The have liu.</returns>
    /// <param name="selfChessPos">Self chess position.</param>
    /// <param name="pos">Position.</param>
    bool IsHaveLiu_you3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // Same overline test along the horizontal line, first stepping +x, then -x from the placed
        // point.
        pos = selfChessPos;

        //检测左右方向
        int sameCount = 0;
        if (CheckYou3(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x += checkerDistance;
            if (CheckYou3(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
                if (CheckYou3(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x += checkerDistance;
                    if (CheckYou3(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x += checkerDistance;
                        if (CheckYou3(pos) == chessPiecesType)
                        {
                            sameCount++;
                            return true;
                        }
                    }
                }
            }
        }

        pos = selfChessPos;
        if (CheckZuo7(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x -= checkerDistance;
            if (CheckZuo7(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
                if (CheckZuo7(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x -= checkerDistance;
                    if (CheckZuo7(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x -= checkerDistance;
                        if (CheckZuo7(pos) == chessPiecesType)
                        {
                            sameCount++;
                            return true;
                        }
                    }
                }
            }
        }

        if (sameCount >= 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测是否有长连
    /// </summary>
    /// <returns>The have liu.</returns>
    /// <param name="selfChessPos">Self chess position.</param>
    /// <param name="pos">Position.</param>
    bool IsHaveLiu_youxia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // Same overline test along the falling diagonal, first stepping (+x, -y), then (-x, +y)
        // from the placed point.
        pos = selfChessPos;

        //检测右下左上方向
        int sameCount = 0;
        if (CheckYouXia4(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x += checkerDistance;
            pos.y -= checkerDistance;
            if (CheckYouXia4(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
                pos.y -= checkerDistance;
                if (CheckYouXia4(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x += checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckYouXia4(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x += checkerDistance;
                        pos.y -= checkerDistance;
                        if (CheckYouXia4(pos) == chessPiecesType)
                        {
                            sameCount++;
                            return true;
                        }
                    }
                }
            }
        }

        pos = selfChessPos;
        if (CheckZuoShang8(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x -= checkerDistance;
            pos.y += checkerDistance;
            if (CheckZuoShang8(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
                pos.y += checkerDistance;
                if (CheckZuoShang8(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x -= checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckZuoShang8(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x -= checkerDistance;
                        pos.y += checkerDistance;
                        if (CheckZuoShang8(pos) == chessPiecesType)
                        {
                            sameCount++;
                            return true;
                        }
                    }
                }
            }
        }

        if (sameCount >= 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测是否有长连
    /// </summary>
    /// <returns>The have liu.</returns>
    /// <param name="selfChessPos">Self chess position.</param>
    /// <param name="pos">Position.</param>
    bool IsAllHaveLiu(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // Tries the four axes in turn (vertical, rising diagonal, horizontal, falling diagonal)
        // and stops at the first overline. Each helper sets pos back to selfChessPos itself, so no
        // reset is needed between calls.
        if (IsHaveLiu_shang1(selfChessPos, ref pos, chessPiecesType))
        {
            return true;
        }
        if (IsHaveLiu_shangyou2(selfChessPos, ref pos, chessPiecesType))
        {
            return true;
        }
        if (IsHaveLiu_you3(selfChessPos, ref pos, chessPiecesType))
        {
            return true;
        }
        if (IsHaveLiu_youxia4(selfChessPos, ref pos, chessPiecesType))
        {
            return true;
        }
        return false;
    }
    ///////////////////////////////长连//////////////

    /////////////////////////////有形无形5连//////////////
    bool IsHaveFive_shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType, ref List<Vector3> posList)
    {
        // Tests the vertical line for five of chessPiecesType including the placed point, and
        // leaves their positions in posList on success. Each side stops after four stones, and the
        // count only has to reach four, so a longer line also returns true. This is why
        // CheckPlayerChessIsWin runs the overline test first when forbidden moves are checked.
        posList.Clear();
        pos = selfChessPos;
        // The placed point is always the first entry, so a hit lists it together with the stones
        // found.
        posList.Add(pos);

        //检测上下方向
        int sameCount = 0;
        if (CheckShang1(pos) == chessPiecesType)
        {
            sameCount++;
            pos.y += checkerDistance;
            // pos has just moved onto the stone that matched, so every added entry is a stone
            // position. Entries from a side that stopped early stay in the list and are joined by
            // those from the other side.
            posList.Add(pos);
            if (CheckShang1(pos) == chessPiecesType)
            {
                sameCount++;
                pos.y += checkerDistance;
                posList.Add(pos);
                if (CheckShang1(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.y += checkerDistance;
                    posList.Add(pos);
                    if (CheckShang1(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.y += checkerDistance;
                        posList.Add(pos);
                        // Four stones above plus the placed point: posList holds exactly these
                        // five, and the lower side is never read.
                        return true;
                    }
                }
            }
        }

        // The lower walk appends to the same list and adds to the same sameCount as the upper
        // walk.
        pos = selfChessPos;
        if (CheckXia5(pos) == chessPiecesType)
        {
            sameCount++;
            pos.y -= checkerDistance;
            posList.Add(pos);
            if (CheckXia5(pos) == chessPiecesType)
            {
                sameCount++;
                pos.y -= checkerDistance;
                posList.Add(pos);
                if (CheckXia5(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.y -= checkerDistance;
                    posList.Add(pos);
                    if (CheckXia5(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.y -= checkerDistance;
                        posList.Add(pos);
                        return true;
                    }
                }
            }
        }

        // Four or more others split across both sides, e.g. one above and three below, make five
        // (more is an overline, which the overline test decides first). posList then holds them.
        if (sameCount >= 4)
        {
            return true;
        }
        posList.Clear();

        return false;
    }

    /// <summary>
    /// Five test for the rising diagonal, stepping (+x, +y) and then (-x, -y), with the same list
    /// handling as IsHaveFive_shang1.
    /// </summary>
    bool IsHaveFive_shangyou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType, ref List<Vector3> posList)
    {
        posList.Clear();
        pos = selfChessPos;

        //检测右上左下方向
        int sameCount = 0;
        posList.Add(pos);

        if (CheckShangYou2(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x += checkerDistance;
            pos.y += checkerDistance;
            posList.Add(pos);
            if (CheckShangYou2(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
                pos.y += checkerDistance;
                posList.Add(pos);
                if (CheckShangYou2(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x += checkerDistance;
                    pos.y += checkerDistance;
                    posList.Add(pos);
                    if (CheckShangYou2(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x += checkerDistance;
                        pos.y += checkerDistance;
                        posList.Add(pos);
                        return true;
                    }
                }
            }
        }

        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x -= checkerDistance;
            pos.y -= checkerDistance;
            posList.Add(pos);
            if (CheckXiaZuo6(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
                pos.y -= checkerDistance;
                posList.Add(pos);
                if (CheckXiaZuo6(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x -= checkerDistance;
                    pos.y -= checkerDistance;
                    posList.Add(pos);
                    if (CheckXiaZuo6(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x -= checkerDistance;
                        pos.y -= checkerDistance;
                        posList.Add(pos);
                        return true;
                    }
                }
            }
        }

        if (sameCount >= 4)
        {
            return true;
        }
        posList.Clear();

        return false;
    }

    /// <summary>
    /// Five test for the horizontal line, stepping +x and then -x, with the same list handling as
    /// IsHaveFive_shang1.
    /// </summary>
    bool IsHaveFive_you3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType, ref List<Vector3> posList)
    {
        posList.Clear();
        pos = selfChessPos;

        //检测左右方向
        int sameCount = 0;
        posList.Add(pos);

        if (CheckYou3(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x += checkerDistance;
            posList.Add(pos);
            if (CheckYou3(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
                posList.Add(pos);
                if (CheckYou3(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x += checkerDistance;
                    posList.Add(pos);
                    if (CheckYou3(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x += checkerDistance;
                        posList.Add(pos);
                        return true;
                    }
                }
            }
        }

        pos = selfChessPos;
        if (CheckZuo7(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x -= checkerDistance;
            posList.Add(pos);
            if (CheckZuo7(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
                posList.Add(pos);
                if (CheckZuo7(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x -= checkerDistance;
                    posList.Add(pos);
                    if (CheckZuo7(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x -= checkerDistance;
                        posList.Add(pos);
                        return true;
                    }
                }
            }
        }

        if (sameCount >= 4)
        {
            return true;
        }
        posList.Clear();

        return false;
    }

    /// <summary>
    /// Five test for the falling diagonal, stepping (+x, -y) and then (-x, +y), collecting
    /// positions as the other axis tests do.
    /// </summary>
    bool IsHaveFive_youxia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType, ref List<Vector3> posList)
    {
        posList.Clear();
        pos = selfChessPos;

        //检测右下左上方向
        int sameCount = 0;
        posList.Add(pos);

        if (CheckYouXia4(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x += checkerDistance;
            pos.y -= checkerDistance;
            posList.Add(pos);
            if (CheckYouXia4(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
                pos.y -= checkerDistance;
                posList.Add(pos);
                if (CheckYouXia4(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x += checkerDistance;
                    pos.y -= checkerDistance;
                    posList.Add(pos);
                    if (CheckYouXia4(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x += checkerDistance;
                        pos.y -= checkerDistance;
                        posList.Add(pos);
                        return true;
                    }
                }
            }
        }

        pos = selfChessPos;
        if (CheckZuoShang8(pos) == chessPiecesType)
        {
            sameCount++;
            pos.x -= checkerDistance;
            pos.y += checkerDistance;
            posList.Add(pos);
            if (CheckZuoShang8(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
                pos.y += checkerDistance;
                posList.Add(pos);
                if (CheckZuoShang8(pos) == chessPiecesType)
                {
                    sameCount++;
                    pos.x -= checkerDistance;
                    pos.y += checkerDistance;
                    posList.Add(pos);
                    if (CheckZuoShang8(pos) == chessPiecesType)
                    {
                        sameCount++;
                        pos.x -= checkerDistance;
                        pos.y += checkerDistance;
                        posList.Add(pos);
                        return true;
                    }
                }
            }
        }

        if (sameCount >= 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检测是否有有形无形5连
    /// </summary>
    /// <returns>The have liu.</returns>
    /// <param name="selfChessPos">Self chess position.</param>
    /// <param name="pos">Position.</param>
    bool IsAllHaveFive(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // One list is shared by the four axis tests. Each test clears it at its start, so after a
        // hit the list holds only that axis's points. The axes are tried in the same order as
        // IsAllHaveLiu, and the first hit wins.
        List<Vector3> posList = new List<Vector3>();
        if (IsHaveFive_shang1(selfChessPos, ref pos, chessPiecesType, ref posList))
        {
            // The winning points go to WQZControl.Instance.SetWindDian before true is returned. A
            // five on a later axis in the same move is not reported.
            WQZControl.Instance.SetWindDian(posList);
            return true;
        }

        if (IsHaveFive_shangyou2(selfChessPos, ref pos, chessPiecesType, ref posList))
        {
            WQZControl.Instance.SetWindDian(posList);
            return true;
        }

        if (IsHaveFive_you3(selfChessPos, ref pos, chessPiecesType, ref posList))
        {
            WQZControl.Instance.SetWindDian(posList);
            return true;
        }

        if (IsHaveFive_youxia4(selfChessPos, ref pos, chessPiecesType, ref posList))
        {
            WQZControl.Instance.SetWindDian(posList);
            return true;
        }

        return false;
    }
    /////////////////////////////有形无形5连//////////////

    /////////////////////////////有形无形活三///////////////   
    bool IsHuoSan_QX_1_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // First of nine live-three shapes, each tried on four axes. Written from the -y end to the
        // +y end, with X the placed point, S a stone of chessPiecesType and _ an empty grid point,
        // this shape is _ X S S _. Any other value fails it, including Error: placed at (5, 0),
        // the point below is (5, -1), which is no key, so nothing needing it can match. pos comes
        // back as selfChessPos on success and as a cursor otherwise.
        pos = selfChessPos;
        if (CheckXia5(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckShang1(pos) == chessPiecesType)
            {
                pos.y += checkerDistance;
                if (CheckShang1(pos) == chessPiecesType)
                {
                    pos.y += checkerDistance;
                    if (CheckShang1(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X S S _ on the rising diagonal, read from the (-x, -y) end: one step down-left
    /// empty, two stones up-right, then an empty third step.
    /// </summary>
    bool IsHuoSan_QX_1_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckShangYou2(pos) == chessPiecesType)
            {
                pos.x += checkerDistance;
                pos.y += checkerDistance;
                if (CheckShangYou2(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckShangYou2(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X S S _ on the horizontal line, read from the -x end: one step left empty, stones at
    /// +1 and +2, and +3 empty.
    /// </summary>
    bool IsHuoSan_QX_1_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckYou3(pos) == chessPiecesType)
            {
                pos.x += checkerDistance;
                if (CheckYou3(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    if (CheckYou3(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X S S _ on the falling diagonal, read from the (-x, +y) end: one step up-left empty,
    /// two stones down-right, then an empty third step.
    /// </summary>
    bool IsHuoSan_QX_1_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckYouXia4(pos) == chessPiecesType)
            {
                pos.x += checkerDistance;
                pos.y -= checkerDistance;
                if (CheckYouXia4(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckYouXia4(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Second shape, _ X _ S S _ from the -y end: one empty point between the placed stone and a
    /// pair, with both outer ends open. It reads offsets -1 to +4 along y, needing -1, +1 and +4
    /// empty and +2, +3 stones.
    /// </summary>
    bool IsHuoSan_QX_2_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXia5(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckShang1(pos) == ChessPiecesType.None)
            {
                pos.y += checkerDistance;
                if (CheckShang1(pos) == chessPiecesType)
                {
                    pos.y += checkerDistance;
                    if (CheckShang1(pos) == chessPiecesType)
                    {
                        pos.y += checkerDistance;
                        if (CheckShang1(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X _ S S _ on the rising diagonal: down-left empty, then up-right empty, stone,
    /// stone, empty.
    /// </summary>
    bool IsHuoSan_QX_2_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckShangYou2(pos) == ChessPiecesType.None)
            {
                pos.x += checkerDistance;
                pos.y += checkerDistance;
                if (CheckShangYou2(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckShangYou2(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        pos.y += checkerDistance;
                        if (CheckShangYou2(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X _ S S _ on the horizontal line: -1 empty, +1 empty, +2 and +3 stones, +4 empty.
    /// </summary>
    bool IsHuoSan_QX_2_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckYou3(pos) == ChessPiecesType.None)
            {
                pos.x += checkerDistance;
                if (CheckYou3(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    if (CheckYou3(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        if (CheckYou3(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X _ S S _ on the falling diagonal: up-left empty, then down-right empty, stone,
    /// stone, empty.
    /// </summary>
    bool IsHuoSan_QX_2_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckYouXia4(pos) == ChessPiecesType.None)
            {
                pos.x += checkerDistance;
                pos.y -= checkerDistance;
                if (CheckYouXia4(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckYouXia4(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        pos.y -= checkerDistance;
                        if (CheckYouXia4(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Third shape, _ X S _ S _ from the -y end: the placed stone, a stone, a gap, a stone, with
    /// both ends open. It needs -1, +2 and +4 empty and +1, +3 stones.
    /// </summary>
    bool IsHuoSan_QX_3_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXia5(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckShang1(pos) == chessPiecesType)
            {
                pos.y += checkerDistance;
                if (CheckShang1(pos) == ChessPiecesType.None)
                {
                    pos.y += checkerDistance;
                    if (CheckShang1(pos) == chessPiecesType)
                    {
                        pos.y += checkerDistance;
                        if (CheckShang1(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X S _ S _ on the rising diagonal: down-left empty, then up-right stone, empty,
    /// stone, empty.
    /// </summary>
    bool IsHuoSan_QX_3_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckShangYou2(pos) == chessPiecesType)
            {
                pos.x += checkerDistance;
                pos.y += checkerDistance;
                if (CheckShangYou2(pos) == ChessPiecesType.None)
                {
                    pos.x += checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckShangYou2(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        pos.y += checkerDistance;
                        if (CheckShangYou2(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X S _ S _ on the horizontal line: -1 empty, +1 stone, +2 empty, +3 stone, +4 empty.
    /// </summary>
    bool IsHuoSan_QX_3_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckYou3(pos) == chessPiecesType)
            {
                pos.x += checkerDistance;
                if (CheckYou3(pos) == ChessPiecesType.None)
                {
                    pos.x += checkerDistance;
                    if (CheckYou3(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        if (CheckYou3(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ X S _ S _ on the falling diagonal: up-left empty, then down-right stone, empty,
    /// stone, empty.
    /// </summary>
    bool IsHuoSan_QX_3_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == ChessPiecesType.None)
        {
            pos = selfChessPos;
            if (CheckYouXia4(pos) == chessPiecesType)
            {
                pos.x += checkerDistance;
                pos.y -= checkerDistance;
                if (CheckYouXia4(pos) == ChessPiecesType.None)
                {
                    pos.x += checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckYouXia4(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        pos.y -= checkerDistance;
                        if (CheckYouXia4(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fourth shape, _ S X S _: the placed stone in the middle of three with both outer points
    /// empty. The lower side is checked first, stone at -1 and empty at -2, then stone at +1 and
    /// empty at +2.
    /// </summary>
    bool IsHuoSan_QX_4_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXia5(pos) == chessPiecesType)
        {
            pos.y -= checkerDistance;
            if (CheckXia5(pos) == ChessPiecesType.None)
            {
                pos = selfChessPos;
                if (CheckShang1(pos) == chessPiecesType)
                {
                    pos.y += checkerDistance;
                    if (CheckShang1(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S X S _ on the rising diagonal: stone then empty down-left, stone then empty
    /// up-right.
    /// </summary>
    bool IsHuoSan_QX_4_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            pos.y -= checkerDistance;
            if (CheckXiaZuo6(pos) == ChessPiecesType.None)
            {
                pos = selfChessPos;
                if (CheckShangYou2(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckShangYou2(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S X S _ on the horizontal line: stone at -1, empty at -2, stone at +1, empty at +2.
    /// </summary>
    bool IsHuoSan_QX_4_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            if (CheckZuo7(pos) == ChessPiecesType.None)
            {
                pos = selfChessPos;
                if (CheckYou3(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    if (CheckYou3(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S X S _ on the falling diagonal: stone then empty up-left, stone then empty
    /// down-right.
    /// </summary>
    bool IsHuoSan_QX_4_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            pos.y += checkerDistance;
            if (CheckZuoShang8(pos) == ChessPiecesType.None)
            {
                pos = selfChessPos;
                if (CheckYouXia4(pos) == chessPiecesType)
                {
                    pos.x += checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckYouXia4(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fifth shape, _ S _ X S _ from the -y end, covering offsets -3 to +2. It needs -1 empty, -2
    /// stone, -3 empty, then +1 stone and +2 empty.
    /// </summary>
    bool IsHuoSan_QX_5_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXia5(pos) == ChessPiecesType.None)
        {
            pos.y -= checkerDistance;
            if (CheckXia5(pos) == chessPiecesType)
            {
                pos.y -= checkerDistance;
                if (CheckXia5(pos) == ChessPiecesType.None)
                {
                    pos = selfChessPos;
                    if (CheckShang1(pos) == chessPiecesType)
                    {
                        pos.y += checkerDistance;
                        if (CheckShang1(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S _ X S _ on the rising diagonal: down-left empty, stone, empty, then up-right
    /// stone, empty.
    /// </summary>
    bool IsHuoSan_QX_5_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == ChessPiecesType.None)
        {
            pos.x -= checkerDistance;
            pos.y -= checkerDistance;
            if (CheckXiaZuo6(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                pos.y -= checkerDistance;
                if (CheckXiaZuo6(pos) == ChessPiecesType.None)
                {
                    pos = selfChessPos;
                    if (CheckShangYou2(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        pos.y += checkerDistance;
                        if (CheckShangYou2(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S _ X S _ on the horizontal line: -1 empty, -2 stone, -3 empty, +1 stone, +2 empty.
    /// </summary>
    bool IsHuoSan_QX_5_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == ChessPiecesType.None)
        {
            pos.x -= checkerDistance;
            if (CheckZuo7(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                if (CheckZuo7(pos) == ChessPiecesType.None)
                {
                    pos = selfChessPos;
                    if (CheckYou3(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        if (CheckYou3(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S _ X S _ on the falling diagonal: up-left empty, stone, empty, then down-right
    /// stone, empty.
    /// </summary>
    bool IsHuoSan_QX_5_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == ChessPiecesType.None)
        {
            pos.x -= checkerDistance;
            pos.y += checkerDistance;
            if (CheckZuoShang8(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                pos.y += checkerDistance;
                if (CheckZuoShang8(pos) == ChessPiecesType.None)
                {
                    pos = selfChessPos;
                    if (CheckYouXia4(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        pos.y -= checkerDistance;
                        if (CheckYouXia4(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sixth shape, _ S X _ S _ from the -y end, the mirror of the fifth, covering offsets -2 to
    /// +3. It needs -1 stone, -2 empty, then +1 empty, +2 stone, +3 empty.
    /// </summary>
    bool IsHuoSan_QX_6_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXia5(pos) == chessPiecesType)
        {
            pos.y -= checkerDistance;
            if (CheckXia5(pos) == ChessPiecesType.None)
            {
                pos = selfChessPos;
                if (CheckShang1(pos) == ChessPiecesType.None)
                {
                    pos.y += checkerDistance;
                    if (CheckShang1(pos) == chessPiecesType)
                    {
                        pos.y += checkerDistance;
                        if (CheckShang1(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S X _ S _ on the rising diagonal: down-left stone, empty, then up-right empty,
    /// stone, empty.
    /// </summary>
    bool IsHuoSan_QX_6_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            pos.y -= checkerDistance;
            if (CheckXiaZuo6(pos) == ChessPiecesType.None)
            {
                pos = selfChessPos;
                if (CheckShangYou2(pos) == ChessPiecesType.None)
                {
                    pos.x += checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckShangYou2(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        pos.y += checkerDistance;
                        if (CheckShangYou2(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S X _ S _ on the horizontal line: -1 stone, -2 empty, +1 empty, +2 stone, +3 empty.
    /// </summary>
    bool IsHuoSan_QX_6_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            if (CheckZuo7(pos) == ChessPiecesType.None)
            {
                pos = selfChessPos;
                if (CheckYou3(pos) == ChessPiecesType.None)
                {
                    pos.x += checkerDistance;
                    if (CheckYou3(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        if (CheckYou3(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S X _ S _ on the falling diagonal: up-left stone, empty, then down-right empty,
    /// stone, empty.
    /// </summary>
    bool IsHuoSan_QX_6_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            pos.y += checkerDistance;
            if (CheckZuoShang8(pos) == ChessPiecesType.None)
            {
                pos = selfChessPos;
                if (CheckYouXia4(pos) == ChessPiecesType.None)
                {
                    pos.x += checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckYouXia4(pos) == chessPiecesType)
                    {
                        pos.x += checkerDistance;
                        pos.y -= checkerDistance;
                        if (CheckYouXia4(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Seventh shape, _ S S X _, the mirror of the first: the placed stone ends a three from above.
    /// It needs -1 and -2 stones, -3 empty and +1 empty.
    /// </summary>
    bool IsHuoSan_QX_7_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXia5(pos) == chessPiecesType)
        {
            pos.y -= checkerDistance;
            if (CheckXia5(pos) == chessPiecesType)
            {
                pos.y -= checkerDistance;
                if (CheckXia5(pos) == ChessPiecesType.None)
                {
                    pos = selfChessPos;
                    if (CheckShang1(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S S X _ on the rising diagonal: two stones then an empty down-left, and an empty
    /// point up-right.
    /// </summary>
    bool IsHuoSan_QX_7_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            pos.y -= checkerDistance;
            if (CheckXiaZuo6(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                pos.y -= checkerDistance;
                if (CheckXiaZuo6(pos) == ChessPiecesType.None)
                {
                    pos = selfChessPos;
                    if (CheckShangYou2(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S S X _ on the horizontal line: stones at -1 and -2, -3 empty, +1 empty.
    /// </summary>
    bool IsHuoSan_QX_7_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            if (CheckZuo7(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                if (CheckZuo7(pos) == ChessPiecesType.None)
                {
                    pos = selfChessPos;
                    if (CheckYou3(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S S X _ on the falling diagonal: two stones then an empty up-left, and an empty
    /// point down-right.
    /// </summary>
    bool IsHuoSan_QX_7_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            pos.y += checkerDistance;
            if (CheckZuoShang8(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                pos.y += checkerDistance;
                if (CheckZuoShang8(pos) == ChessPiecesType.None)
                {
                    pos = selfChessPos;
                    if (CheckYouXia4(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Eighth shape, _ S _ S X _, the mirror of the third, covering offsets -4 to +1. It needs -1
    /// stone, -2 empty, -3 stone, -4 empty and +1 empty.
    /// </summary>
    bool IsHuoSan_QX_8_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXia5(pos) == chessPiecesType)
        {
            pos.y -= checkerDistance;
            if (CheckXia5(pos) == ChessPiecesType.None)
            {
                pos.y -= checkerDistance;
                if (CheckXia5(pos) == chessPiecesType)
                {
                    pos.y -= checkerDistance;
                    if (CheckXia5(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        if (CheckShang1(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S _ S X _ on the rising diagonal: down-left stone, empty, stone, empty, and up-right
    /// empty.
    /// </summary>
    bool IsHuoSan_QX_8_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            pos.y -= checkerDistance;
            if (CheckXiaZuo6(pos) == ChessPiecesType.None)
            {
                pos.x -= checkerDistance;
                pos.y -= checkerDistance;
                if (CheckXiaZuo6(pos) == chessPiecesType)
                {
                    pos.x -= checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckXiaZuo6(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        if (CheckShangYou2(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S _ S X _ on the horizontal line: -1 stone, -2 empty, -3 stone, -4 empty, +1 empty.
    /// </summary>
    bool IsHuoSan_QX_8_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            if (CheckZuo7(pos) == ChessPiecesType.None)
            {
                pos.x -= checkerDistance;
                if (CheckZuo7(pos) == chessPiecesType)
                {
                    pos.x -= checkerDistance;
                    if (CheckZuo7(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        if (CheckYou3(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S _ S X _ on the falling diagonal: up-left stone, empty, stone, empty, and
    /// down-right empty.
    /// </summary>
    bool IsHuoSan_QX_8_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == chessPiecesType)
        {
            pos.x -= checkerDistance;
            pos.y += checkerDistance;
            if (CheckZuoShang8(pos) == ChessPiecesType.None)
            {
                pos.x -= checkerDistance;
                pos.y += checkerDistance;
                if (CheckZuoShang8(pos) == chessPiecesType)
                {
                    pos.x -= checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckZuoShang8(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        if (CheckYouXia4(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Ninth shape, _ S S _ X _, the mirror of the second, covering offsets -4 to +1. It needs -1
    /// empty, -2 and -3 stones, -4 empty and +1 empty.
    /// </summary>
    bool IsHuoSan_QX_9_Shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXia5(pos) == ChessPiecesType.None)
        {
            pos.y -= checkerDistance;
            if (CheckXia5(pos) == chessPiecesType)
            {
                pos.y -= checkerDistance;
                if (CheckXia5(pos) == chessPiecesType)
                {
                    pos.y -= checkerDistance;
                    if (CheckXia5(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        if (CheckShang1(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S S _ X _ on the rising diagonal: down-left empty, stone, stone, empty, and up-right
    /// empty.
    /// </summary>
    bool IsHuoSan_QX_9_ShangYou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckXiaZuo6(pos) == ChessPiecesType.None)
        {
            pos.x -= checkerDistance;
            pos.y -= checkerDistance;
            if (CheckXiaZuo6(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                pos.y -= checkerDistance;
                if (CheckXiaZuo6(pos) == chessPiecesType)
                {
                    pos.x -= checkerDistance;
                    pos.y -= checkerDistance;
                    if (CheckXiaZuo6(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        if (CheckShangYou2(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S S _ X _ on the horizontal line: -1 empty, -2 and -3 stones, -4 empty, +1 empty.
    /// </summary>
    bool IsHuoSan_QX_9_You3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuo7(pos) == ChessPiecesType.None)
        {
            pos.x -= checkerDistance;
            if (CheckZuo7(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                if (CheckZuo7(pos) == chessPiecesType)
                {
                    pos.x -= checkerDistance;
                    if (CheckZuo7(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        if (CheckYou3(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shape _ S S _ X _ on the falling diagonal: up-left empty, stone, stone, empty, and
    /// down-right empty.
    /// </summary>
    bool IsHuoSan_QX_9_YouXia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        pos = selfChessPos;
        if (CheckZuoShang8(pos) == ChessPiecesType.None)
        {
            pos.x -= checkerDistance;
            pos.y += checkerDistance;
            if (CheckZuoShang8(pos) == chessPiecesType)
            {
                pos.x -= checkerDistance;
                pos.y += checkerDistance;
                if (CheckZuoShang8(pos) == chessPiecesType)
                {
                    pos.x -= checkerDistance;
                    pos.y += checkerDistance;
                    if (CheckZuoShang8(pos) == ChessPiecesType.None)
                    {
                        pos = selfChessPos;
                        if (CheckYouXia4(pos) == ChessPiecesType.None)
                        {
                            pos = selfChessPos;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 规则检测双活三
    /// </summary>
    /// <returns><c>true</c>, if all have huo san was ised, <c>false</c> otherwise.</returns>
    /// <param name="selfChessPos">Self chess position.</param>
    /// <param name="pos">Position.</param>
    /// <param name="chessPiecesType">Chess pieces type.</param>
    bool IsAllHaveHuoSan(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // Runs all thirty-six shape and axis tests, with no early exit, and counts the matches.
        // The nine shapes cover every place the placed stone can take in an unbroken three (shapes
        // one, four, seven) or in a three with one gap (the other six), each with an empty point
        // past both ends.
        int isHaveHuoSanCount = 0;

        if (IsHuoSan_QX_1_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_1_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_1_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_1_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }


        if (IsHuoSan_QX_2_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_2_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_2_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_2_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }




        if (IsHuoSan_QX_3_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_3_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_3_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_3_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }




        if (IsHuoSan_QX_4_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_4_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_4_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_4_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }



        if (IsHuoSan_QX_5_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_5_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_5_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_5_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }


        if (IsHuoSan_QX_6_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_6_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_6_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_6_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }




        if (IsHuoSan_QX_7_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_7_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_7_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_7_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }



        if (IsHuoSan_QX_8_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_8_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_8_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_8_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }



        if (IsHuoSan_QX_9_Shang1(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_9_ShangYou2(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_9_You3(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }
        if (IsHuoSan_QX_9_YouXia4(selfChessPos, ref pos, chessPiecesType))
        {
            isHaveHuoSanCount++;
        }


        // Two or more matches mean a double three. Example: a horizontal _ X S S _ and a vertical
        // _ S X S _ through the same point give a count of two.
        if (isHaveHuoSanCount >= 2)
        {
            return true;
        }

        return false;
    }
    /////////////////////////////有形无形活三///////////////   

    /////////////////////////////有形无形四///////////////    
    void IsHaveSi_shang1(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType, ref int siCount)
    {
        // Scores the vertical line for fours and adds the score to siCount. Each side walks from
        // the placed point. A stone of chessPiecesType adds to sameCount. An empty point is
        // stepped over until the second empty on that side stops the walk. Anything else, the
        // other colour or Error, adds to unsameCount and stops it. Stones beyond one gap are
        // counted, so broken fours score as well.
        pos = selfChessPos;

        //检测上下方向
        int noneCount = 0;
        int sameCount = 0;
        int unsameCount = 0;

        int indexCount = 0;
        // indexCount counts every point read, stones and empties alike, so no side reads more than
        // five points.
        while (indexCount < 5)
        {
            indexCount++;
            if (CheckShang1(pos) == chessPiecesType)
            {
                sameCount++;
                pos.y += checkerDistance;
            }
            else
            {
                if (CheckShang1(pos) == ChessPiecesType.None)
                {
                    noneCount++;
                    pos.y += checkerDistance;
                    // The second empty point on a side ends that side. noneCount is reset before
                    // the other side, so each side may step over one gap.
                    if (noneCount >= 2)
                    {
                        break;
                    }
                    continue;
                }
                unsameCount++;
                break;
            }
        }

        // sameCount and unsameCount carry over from the upper side; only pos, indexCount and
        // noneCount restart.
        pos = selfChessPos;
        indexCount = 0;
        noneCount = 0;
        while (indexCount < 5)
        {
            indexCount++;
            if (CheckXia5(pos) == chessPiecesType)
            {
                sameCount++;
                pos.y -= checkerDistance;
            }
            else
            {
                if (CheckXia5(pos) == ChessPiecesType.None)
                {
                    noneCount++;
                    pos.y -= checkerDistance;
                    if (noneCount >= 2)
                    {
                        break;
                    }
                    continue;
                }
                unsameCount++;
                break;
            }
        }

        // Three to five other stones with at most one blocked end add one four. Example: three
        // stones above followed by two empties, and the other colour just below, give sameCount 3
        // and unsameCount 1, so siCount rises by 1. With both ends blocked unsameCount is 2 and
        // nothing is added.
        if (sameCount >= 3 && sameCount < 6)
        {
            if (unsameCount < 2)
            {
                siCount++;
            }
        }
        else if (sameCount >= 6)
        {
            // Six or more stones count as two fours on one line. Example: S S S _ X _ S S S with
            // empty points past both ends. Each side steps over its gap and finds three stones, so
            // sameCount is 6 and siCount rises by 2.
            if (unsameCount < 2)
            {
                siCount += 2;
            }
        }
    }

    /// <summary>
    /// Same four scoring as IsHaveSi_shang1 along the rising diagonal, walking (+x, +y) and then
    /// (-x, -y).
    /// </summary>
    void IsHaveSi_shangyou2(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType, ref int siCount)
    {
        pos = selfChessPos;

        //检测右上左下方向
        int noneCount = 0;
        int sameCount = 0;
        int unsameCount = 0;

        int indexCount = 0;
        while (indexCount < 5)
        {
            indexCount++;
            if (CheckShangYou2(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
                pos.y += checkerDistance;
            }
            else
            {
                if (CheckShangYou2(pos) == ChessPiecesType.None)
                {
                    noneCount++;
                    pos.x += checkerDistance;
                    pos.y += checkerDistance;
                    if (noneCount >= 2)
                    {
                        break;
                    }
                    continue;
                }
                unsameCount++;
                break;
            }
        }

        pos = selfChessPos;
        indexCount = 0;
        noneCount = 0;
        while (indexCount < 5)
        {
            indexCount++;
            if (CheckXiaZuo6(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
                pos.y -= checkerDistance;
            }
            else
            {
                if (CheckXiaZuo6(pos) == ChessPiecesType.None)
                {
                    noneCount++;
                    pos.x -= checkerDistance;
                    pos.y -= checkerDistance;
                    if (noneCount >= 2)
                    {
                        break;
                    }
                    continue;
                }
                unsameCount++;
                break;
            }
        }

        if (sameCount >= 3 && sameCount < 6)
        {
            if (unsameCount < 2)
            {
                siCount++;
            }
        }
        else if (sameCount >= 6)
        {
            if (unsameCount < 2)
            {
                siCount += 2;
            }
        }
    }

    /// <summary>
    /// Same four scoring as IsHaveSi_shang1 along the horizontal line, walking +x and then -x.
    /// </summary>
    void IsHaveSi_you3(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType, ref int siCount)
    {
        pos = selfChessPos;

        //检测左右方向
        int noneCount = 0;
        int sameCount = 0;
        int unsameCount = 0;

        int indexCount = 0;
        while (indexCount < 5)
        {
            indexCount++;
            if (CheckYou3(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
            }
            else
            {
                if (CheckYou3(pos) == ChessPiecesType.None)
                {
                    noneCount++;
                    pos.x += checkerDistance;
                    if (noneCount >= 2)
                    {
                        break;
                    }
                    continue;
                }
                unsameCount++;
                break;
            }
        }

        pos = selfChessPos;
        indexCount = 0;
        noneCount = 0;
        while (indexCount < 5)
        {
            indexCount++;
            if (CheckZuo7(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
            }
            else
            {
                if (CheckZuo7(pos) == ChessPiecesType.None)
                {
                    noneCount++;
                    pos.x -= checkerDistance;
                    if (noneCount >= 2)
                    {
                        break;
                    }
                    continue;
                }
                unsameCount++;
                break;
            }
        }

        if (sameCount >= 3 && sameCount < 6)
        {
            if (unsameCount < 2)
            {
                siCount++;
            }
        }
        else if (sameCount >= 6)
        {
            if (unsameCount < 2)
            {
                siCount += 2;
            }
        }
    }

    /// <summary>
    /// Same four scoring as IsHaveSi_shang1 along the falling diagonal, walking (+x, -y) and then
    /// (-x, +y).
    /// </summary>
    void IsHaveSi_youxia4(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType, ref int siCount)
    {
        pos = selfChessPos;

        //检测右下左上方向
        int noneCount = 0;
        int sameCount = 0;
        int unsameCount = 0;

        int indexCount = 0;
        while (indexCount < 5)
        {
            indexCount++;
            if (CheckYouXia4(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x += checkerDistance;
                pos.y -= checkerDistance;
            }
            else
            {
                if (CheckYouXia4(pos) == ChessPiecesType.None)
                {
                    noneCount++;
                    pos.x += checkerDistance;
                    pos.y -= checkerDistance;
                    if (noneCount >= 2)
                    {
                        break;
                    }
                    continue;
                }
                unsameCount++;
                break;
            }
        }

        pos = selfChessPos;
        indexCount = 0;
        noneCount = 0;
        while (indexCount < 5)
        {
            indexCount++;
            if (CheckZuoShang8(pos) == chessPiecesType)
            {
                sameCount++;
                pos.x -= checkerDistance;
                pos.y += checkerDistance;
            }
            else
            {
                if (CheckZuoShang8(pos) == ChessPiecesType.None)
                {
                    noneCount++;
                    pos.x -= checkerDistance;
                    pos.y += checkerDistance;
                    if (noneCount >= 2)
                    {
                        break;
                    }
                    continue;
                }
                unsameCount++;
                break;
            }
        }

        if (sameCount >= 3 && sameCount < 6)
        {
            if (unsameCount < 2)
            {
                siCount++;
            }
        }
        else if (sameCount >= 6)
        {
            if (unsameCount < 2)
            {
                siCount += 2;
            }
        }
    }

    //检测是否有双四联
    public bool IsAllHaveSi(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // Adds the four axis scores into one siCount. Two or more mean a double four, whether from
        // two lines or from one line scoring two.
        int siCount = 0;
        IsHaveSi_shang1(selfChessPos, ref pos, chessPiecesType, ref siCount);
        IsHaveSi_shangyou2(selfChessPos, ref pos, chessPiecesType, ref siCount);
        IsHaveSi_you3(selfChessPos, ref pos, chessPiecesType, ref siCount);
        IsHaveSi_youxia4(selfChessPos, ref pos, chessPiecesType, ref siCount);
        if (siCount >= 2)
        {
            return true;
        }

        return false;
    }

    //检测是否有双四联 包含死 散的数量
    public int IsAllHaveSiCount(Vector3 selfChessPos, ref Vector3 pos, ChessPiecesType chessPiecesType)
    {
        // Same four scores as IsAllHaveSi, but the raw sum is returned: 0 when no axis holds three
        // or more stones with an open end. CheckPlayerChessIsWin uses it to tell whether a double
        // three also makes a four.
        int siCount = 0;
        IsHaveSi_shang1(selfChessPos, ref pos, chessPiecesType, ref siCount);
        IsHaveSi_shangyou2(selfChessPos, ref pos, chessPiecesType, ref siCount);
        IsHaveSi_you3(selfChessPos, ref pos, chessPiecesType, ref siCount);
        IsHaveSi_youxia4(selfChessPos, ref pos, chessPiecesType, ref siCount);
        return siCount;
    }
    /////////////////////////////有形无形四///////////////    

    /// <summary>
    /// 检测玩家落点是否成胜负（连5，禁手等等）
    /// </summary>
    /// <returns><c>true</c>, if player chess is win was checked, <c>false</c> otherwise.</returns>
    /// <param name="selfChessPos">Self chess position.</param>
    /// <param name="chessPiecesType">Chess pieces type.</param>
    public bool CheckPlayerChessIsWin(Vector3 selfChessPos, ChessPiecesType chessPiecesType, bool isCheckJS)
    {
        // Returns true only when the placed stone makes five; every other outcome returns false.
        // When Black makes a foul under forbidden-move checking, the game also ends through
        // WinManager with White as the winner. isCheckJS turns on the overline, double-three and
        // double-four tests. With it false only the five test runs, and a longer line then counts
        // as five.
        if (!mCheckerboard.mAllChessPiecesDic.ContainsKey(selfChessPos))
        {
            Debug.LogError("chess pos is error");
            return false;
        }

        Vector3 pos = selfChessPos;

        // The overline test comes before the five test because the five test also accepts six or
        // more. With isCheckJS on, an overline never wins for either colour.
        if (isCheckJS && IsAllHaveLiu(selfChessPos, ref pos, chessPiecesType))
        {
            Debug.Log("出现六联---------------------棋子类型:" + chessPiecesType);
            // Only Black is penalised. For White an overline just returns false, and no winner is
            // set.
            if (chessPiecesType == ChessPiecesType.Black)
            {
                GameStartManager.DebugLog("出现长连禁手");
                Singleton<WinManager>.Instance.WinGame(ChessPiecesType.White);
            }
            return false;
        }

        else if (IsAllHaveFive(selfChessPos, ref pos, chessPiecesType))
        {
            // Five is tested before the double-three and double-four tests, so a move that makes
            // five and a forbidden shape at the same time still wins.
            Debug.Log("出现5连---------------------棋子类型:" + chessPiecesType);
            return true;
        }

        if (isCheckJS)
        {
            pos = selfChessPos;
            // A double three counts as a foul only when the same move makes no four, meaning
            // IsAllHaveSiCount is 0 or less. When a four is present the method goes on to the
            // double-four test instead.
            if (IsAllHaveHuoSan(selfChessPos, ref pos, chessPiecesType))
            {
                Debug.Log("出现双活三---------------------棋子类型:" + chessPiecesType);
                if (IsAllHaveSiCount(selfChessPos, ref pos, chessPiecesType) <= 0)
                {
                    if (chessPiecesType == ChessPiecesType.Black)
                    {
                        GameStartManager.DebugLog("出现三三禁手");
                        Singleton<WinManager>.Instance.WinGame(ChessPiecesType.White);
                    }
                    return false;
                }
            }

            pos = selfChessPos;
            // Reached after a plain move or after a double three that also makes a four. A score
            // of two or more fours is the foul.
            if (IsAllHaveSi(selfChessPos, ref pos, chessPiecesType))
            {
                Debug.Log("出现双四联---------------------棋子类型:" + chessPiecesType);
                if (chessPiecesType == ChessPiecesType.Black)
                {
                    GameStartManager.DebugLog("出现四四禁手");
                    Singleton<WinManager>.Instance.WinGame(ChessPiecesType.White);
                }
                return false;
            }
        }

        // No five and no foul was found, so false is returned with no call to WinManager.
        return false;
    }

    #endregion
}
