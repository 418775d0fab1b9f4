/*
 * Runs the local side of a match on a 15 by 15 board: Update turns a mouse release into a move on
 * this client's turn, and FightHandler.sendChessPosHandler delivers the opponent's moves. Both
 * paths go through RecordAndShow, which records the stone with CheckerboardManager, draws it with
 * ChessPiecesManager and remembers it for a takeback. ChangeFight then hands the turn over and
 * raises onFightValueChange. Init resets the board and leaves the game over; StartFight starts it
 * with the colour from WQZData, and SetIsFight ends it. A timeout takes two steps:
 * SendNullChessMsg tells the server, and ProgressNullChessMsg plays a random free cell.
 */
using System.Collections.Generic;
using Protocol.Code;
using Protocol.Dto.MapDto;
using UnityEngine;

/// <summary>
/// 对战控制 读取触摸落子,接收对手落子,切换回合
/// </summary>
public class WQZControl : MonoSingleton<WQZControl>
{
    /// <summary>
    /// 回合开始 0自己 1对手
    /// </summary>
    public static System.Action<int> playTownDown;
    /// <summary>
    /// 回合切换 true自己的回合
    /// </summary>
    public static System.Action<bool> onFightValueChange;

    public Camera mainCamera;
    public GameObject biaoObj;//选中标记

    private bool isFight;//是否自己的回合
    /// <summary>
    /// Starts true so Update ignores input until StartFight clears it.
    /// </summary>
    private bool isGameOver = true;
    /// <summary>
    /// Set when the timeout message goes out and cleared on every turn change, so at most one is
    /// sent per turn.
    /// </summary>
    private bool isNullSend;//超时消息已发送
    /// <summary>
    /// The latest move from either side, kept for ZhiXingHuiQi.
    /// </summary>
    private Vector3 lastChessPos;
    private ChessPiecesType lastChessType;
    private List<GameObject> dianObjs = new List<GameObject>();

    void Awake()
    {
        // Subscribed for the object's whole lifetime, so opponent moves are handled even before
        // StartFight or after the game ends.
        FightHandler.sendChessPosHandler += OnEnemyChess;
    }

    void OnDestroy()
    {
        FightHandler.sendChessPosHandler -= OnEnemyChess;
    }

    /// <summary>
    /// 进入对战场景 初始化棋盘
    /// </summary>
    public void Init()
    {
        Singleton<CheckerboardManager>.Instance.Init();
        Singleton<ChessPiecesManager>.Instance.Init();
        Singleton<WinManager>.Instance.Init();
        isFight = false;
        isGameOver = true;
        biaoObj.SetActive(false);
        // An empty list destroys any markers left from the previous game.
        SetWindDian(new List<Vector3>());
    }

    /// <summary>
    /// 开始对战 黑棋先下
    /// </summary>
    public void StartFight()
    {
        isGameOver = false;
        isNullSend = false;
        // Black moves first, so isFight is true only when this client's id equals the black id.
        isFight = WQZData.Instance.GetBoolIsBlack();
        if (playTownDown != null)
        {
            // 0 means this client moves first, 1 the opponent.
            playTownDown(isFight ? 0 : 1);
        }
    }

    private ChessPiecesType MyChessType()
    {
        return WQZData.Instance.GetBoolIsBlack() ? ChessPiecesType.Black : ChessPiecesType.White;
    }

    private ChessPiecesType EnemyChessType()
    {
        return WQZData.Instance.GetBoolIsBlack() ? ChessPiecesType.White : ChessPiecesType.Black;
    }

    void Update()
    {
        if (!isFight || isGameOver)
        {
            return;
        }
        // Press highlights the cell under the pointer; release places the stone there.
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 pos = Singleton<CheckerboardManager>.Instance.ComputeDownChessPiecesPos(mainCamera.ScreenToWorldPoint(Input.mousePosition));
            Singleton<CheckerboardManager>.Instance.ActiveSelectFarm(pos);
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 pos = Singleton<CheckerboardManager>.Instance.ComputeDownChessPiecesPos(mainCamera.ScreenToWorldPoint(Input.mousePosition));
            // A result of 1 marks a cell that accepts a stone; ProgressNullChessMsg and
            // ZhiXingHuiQi use the same test.
            if (Singleton<CheckerboardManager>.Instance.CheckNowPosIsCanDownChess(pos) == 1)
            {
                DownChess(pos);
            }
        }
    }

    /// <summary>
    /// 自己落子
    /// </summary>
    private void DownChess(Vector3 pos)
    {
        ChessPiecesType chessType = MyChessType();
        RecordAndShow(pos, chessType);
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.CHESS_C, new ChessPosDto { x = (int)pos.x, y = (int)pos.y });
        // The turn passes before the win check, so after a winning move no further input is taken.
        ChangeFight(false);
        // Only the player who just moved checks for a win; WinManager sends the result at most
        // once per game.
        if (Singleton<CheckerboardManager>.Instance.CheckPlayerChessIsWin(pos, chessType, Singleton<ChessPiecesManager>.Instance.GetJinShowBool()))
        {
            Singleton<WinManager>.Instance.WinGame(chessType);
        }
    }

    /// <summary>
    /// 对手落子
    /// </summary>
    private void OnEnemyChess(object value)
    {
        // The value must be a ChessPosDto; any other type throws InvalidCastException here.
        ChessPosDto dto = (ChessPosDto)value;
        RecordAndShow(new Vector3(dto.x, dto.y, 0), EnemyChessType());
        ChangeFight(true);
    }

    private void RecordAndShow(Vector3 pos, ChessPiecesType chessType)
    {
        Singleton<CheckerboardManager>.Instance.RecordChessMsg(pos, chessType);
        Singleton<ChessPiecesManager>.Instance.ShowChess(pos, chessType);
        MonoSingleton<AudioManager>.Instance.PlayChessDownFbx();
        lastChessPos = pos;
        lastChessType = chessType;
    }

    private void ChangeFight(bool fight)
    {
        isFight = fight;
        // Clearing isNullSend lets the next turn send its own timeout message.
        isNullSend = false;
        biaoObj.SetActive(false);
        if (onFightValueChange != null)
        {
            onFightValueChange(fight);
        }
    }

    public bool GetIsFight()
    {
        return isFight;
    }

    /// <summary>
    /// 游戏结束 不再落子
    /// </summary>
    public void SetIsFight()
    {
        isFight = false;
        isGameOver = true;
    }

    /// <summary>
    /// 自己的回合超时 告诉服务端
    /// </summary>
    public void SendNullChessMsg()
    {
        if (isFight && !isGameOver && !isNullSend)
        {
            isNullSend = true;
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIFTH, FifthCode.NULL_CHESS_C);
        }
    }

    /// <summary>
    /// 服务端确认超时 随机落在一个空点
    /// </summary>
    public void ProgressNullChessMsg()
    {
        // Ignored once the turn has passed, e.g. the player moved after the timeout was sent.
        if (!isFight || isGameOver)
        {
            return;
        }
        List<Vector3> emptyList = new List<Vector3>();
        // Scans all 225 cells, x and y from 0 to 14, collecting each one that accepts a stone.
        for (int x = 0; x < 15; x++)
        {
            for (int y = 0; y < 15; y++)
            {
                Vector3 pos = new Vector3(x, y, 0);
                if (Singleton<CheckerboardManager>.Instance.CheckNowPosIsCanDownChess(pos) == 1)
                {
                    emptyList.Add(pos);
                }
            }
        }
        if (emptyList.Count > 0)
        {
            // The chosen cell goes through DownChess like a tapped one: it is sent, the turn
            // passes and a win is checked.
            DownChess(emptyList[new System.Random().Next(emptyList.Count)]);
        }
    }

    /// <summary>
    /// 执行悔棋 撤回请求方的最后一子,回合回到请求方
    /// </summary>
    public void ZhiXingHuiQi()
    {
        // The sprite is removed only if lastChessPos accepts a stone after ReturnChess, meaning
        // the undo took that move.
        Singleton<CheckerboardManager>.Instance.ReturnChess();
        if (Singleton<CheckerboardManager>.Instance.CheckNowPosIsCanDownChess(lastChessPos) == 1)
        {
            Singleton<ChessPiecesManager>.Instance.RemoveChess(lastChessPos);
            // The turn goes to the owner of the removed stone: true when it was this client's
            // colour.
            ChangeFight(lastChessType == MyChessType());
        }
    }

    /// <summary>
    /// 胜利的五子闪烁
    /// </summary>
    public void SetDianBool(bool show)
    {
        foreach (var item in dianObjs)
        {
            item.SetActive(show);
        }
    }

    /// <summary>
    /// Replaces the markers with one empty, inactive GameObject per position; SetDianBool shows
    /// them later.
    /// </summary>
    public void SetWindDian(List<Vector3> posList)
    {
        foreach (var item in dianObjs)
        {
            Destroy(item);
        }
        dianObjs.Clear();
        foreach (var pos in posList)
        {
            GameObject dian = new GameObject("dian");
            dian.transform.position = pos;
            dian.SetActive(false);
            dianObjs.Add(dian);
        }
    }

    public void SetBiaoPos(Vector3 pos)
    {
        biaoObj.SetActive(true);
        biaoObj.transform.position = pos;
    }
}
