/*
 * Keeps one placeholder GameObject per board position, plus a flag that the server sets through
 * FightHandler's onJinShowHandler event and GetJinShowBool reports. Init must run at the start of
 * each game, since it destroys the old objects and resets the flag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 棋子显示 和 黑棋是否禁手
/// </summary>
public class ChessPiecesManager : Singleton<ChessPiecesManager>
{
    private bool isJinShow;
    private Dictionary<Vector3, GameObject> chessObjDic = new Dictionary<Vector3, GameObject>();

    /// <summary>
    /// 每局开始 清空棋子,接收服务端的禁手设置
    /// </summary>
    public void Init()
    {
        Clear();
        isJinShow = false;
        // Unsubscribing first keeps repeated Init calls from adding the handler twice, which would
        // run OnJinShow twice per event.
        FightHandler.onJinShowHandler -= OnJinShow;
        FightHandler.onJinShowHandler += OnJinShow;
    }

    private void OnJinShow(object value)
    {
        // The value must be a boxed bool or the cast throws.
        isJinShow = (bool)value;
    }

    /// <summary>
    /// 黑棋是否禁手
    /// </summary>
    public bool GetJinShowBool()
    {
        return isJinShow;
    }

    /// <summary>
    /// 显示一个棋子
    /// </summary>
    public void ShowChess(Vector3 pos, ChessPiecesType chessType)
    {
        GameObject chessObj = new GameObject(chessType.ToString());
        chessObj.transform.position = pos;
        // Keyed by the exact Vector3, so RemoveChess finds the object only when given an equal
        // position.
        chessObjDic[pos] = chessObj;
        Debug.Log("棋子:" + chessType + " " + pos);
    }

    /// <summary>
    /// 移除一个棋子(悔棋)
    /// </summary>
    public void RemoveChess(Vector3 pos)
    {
        GameObject chessObj;
        if (chessObjDic.TryGetValue(pos, out chessObj))
        {
            Object.Destroy(chessObj);
            chessObjDic.Remove(pos);
            Debug.Log("移除棋子:" + pos);
        }
    }

    public void Clear()
    {
        foreach (var item in chessObjDic.Values)
        {
            Object.Destroy(item);
        }
        chessObjDic.Clear();
    }
}
