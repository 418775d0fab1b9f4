/*
 * Routes FIGHT messages from NetMsgCenter: OnReceive switches on the subcode and does one of four
 * things. It invokes one of the static delegates below, writes to the WQZData or WQZControl
 * singletons, logs a line, or answers the server. Because the delegates are static, whatever code
 * assigns them receives every matching message, and a later assignment with = replaces the earlier
 * subscriber. Payloads arrive as object and are cast only where they are used.
 */
using Protocol.Dto.UserDto;
using UnityEngine;

/// <summary>
/// Each payload-carrying delegate here receives the server value untyped, so the subscriber must
/// cast it to the type the server sends for that subcode.
/// </summary>
public delegate void OnRankFightShowHandler(object value);//显示棋牌战斗

public delegate void OnRankGameOverHandler(object value);//游戏结算

public delegate void OnRankFightSendChessPosHandler(object value);//发送棋子落点位置

public delegate void OnOpenFightPingJuHandler();//提示对方请求和棋

public delegate void OnHuiQiRequestHandler();

public delegate void OnHuiQiResultHandler(object values);

public delegate void OnJingShowHandler(object values);


public class FightHandler : BaseHandler
{

    /// <summary>
    /// 战斗消息
    /// </summary>
    public static OnRankFightShowHandler showHandler;
    /// <summary>
    /// 游戏结算发送回调
    /// </summary>
    public static OnRankGameOverHandler gameOverHandler;
    /// <summary>
    /// 发送跑旗子的位置去更新
    /// </summary>
    public static OnRankFightSendChessPosHandler sendChessPosHandler;

    /// <summary>
    /// Called with no arguments when PLAYER1REQUEST arrives; if it is left null, the request
    /// produces no visible effect.
    /// </summary>
    public static OnOpenFightPingJuHandler openPingJuPanelHandler;

    public static OnHuiQiRequestHandler onHuiQiRequestHandler;

    public static OnHuiQiResultHandler onHuiQiResultHandler;
    /// <summary>
    /// 下劲后的回调
    /// </summary>
    public static OnJingShowHandler onJinShowHandler;
    /// <summary>
    /// 发送文字聊天
    /// </summary>
    public static System.Action<string> onChatMsgSendHandler;


    /// <summary>
    /// Subcodes that no case matches fall through the switch and are ignored without logging.
    /// </summary>
    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            case FightProtocol.FIGHTSTART_SCMD:
                ServerSendFightShow_msg(value);//执行战斗开始逻辑
                break;
            case FightProtocol.WHOISBLACK_SCMD:
                ServerSendFightWhoIsBlack_msg(value);//服务端发送谁是黑棋并可以落子
                break;
            case FightProtocol.SEVERUSERFIRSTID:
                ServerSendCurrentUserID_msg(value);//发送自己的ID
                break;
            case FightProtocol.CHESSMSGID:
                ServerSendChessPosition_msg(value);//发送落子位置，告诉对方下棋位置
                break;
            case FightProtocol.ONEPLAYERLOSEGAMEID:
                ServerSendGameOver_msg(value);//一方获取了胜利的消息回调
                break;
            case FightProtocol.ONEPLAYERQUITONLINE:
                ServerSendOnePlayerQuit_msg();//其中一方认输,另一方直接获取胜利的消息发送回调
                break;
            case FightProtocol.PLAYER1REQUEST:
                ServerSendOpenPingJuPanel_msg();//回复服务端那边显示和棋
                break;
            case FightProtocol.PLAYER2RESPONSE_NOGAME:
                ServerSendPlayerSetPingJuNo_msg();//对手拒绝和棋
                break;
            case FightProtocol.SENDONENULLCHESSID:
                ServerSendNullChess_msg();//服务端告知计时完成,设置一个空的棋子随机落子
                break;
            case FightProtocol.SENDHUIQIREQUESTID:
                ServerSendHuiQiForOtherPlayer_msg();//发送另一方玩家的悔棋请求
                break;
            case FightProtocol.HUIQIRESULTID:
                ServerSendResultForHuiQi_msg(value);//发送悔棋的结果
                break;
            case FightProtocol.SENDJINHUITID:
                ServerSendPlayerJingShow_msg(value);//发送劲话
                break;
            case FightProtocol.SENDDUISHOUCHATID:
                ServerSendDuiShouChat_msg(value);
                break;
            case FightProtocol.TOPREVENTPLAYOFFLINEID:
                ServerEnemyVerify_msg();//防止玩家作弊,发送一个任意回执,进行对手是否掉线的判定
                break;

        }
    }
    /// <summary>
    /// Answers the server's presence probe at once by sending CHAECKENEMYID under OpCode.FIGHT with
    /// no payload; no local state is read or changed.
    /// </summary>
    private void ServerEnemyVerify_msg()
    {
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.FIGHT, FightProtocol.CHAECKENEMYID, null);
    }
    private void ServerSendDuiShouChat_msg(object value)
    {
        if (onChatMsgSendHandler != null)
        {
            // The direct cast throws InvalidCastException if the payload is anything other than a
            // string, but a null payload passes through as null.
            onChatMsgSendHandler((string)value);
        }
    }

    private void ServerSendPlayerJingShow_msg(object value)
    {
        if (onJinShowHandler != null)
        {
            onJinShowHandler(value);
        }

    }

    private void ServerSendResultForHuiQi_msg(object value)
    {
        if (onHuiQiResultHandler != null)
        {
            onHuiQiResultHandler(value);
        }
    }

    private void ServerSendHuiQiForOtherPlayer_msg()
    {
        if (onHuiQiRequestHandler != null)
        {
            onHuiQiRequestHandler();
        }
    }

    private void ServerSendNullChess_msg()
    {
        // Calls WQZControl directly rather than a delegate, so it runs whether or not any screen
        // has subscribed.
        WQZControl.Instance.ProgressNullChessMsg();
    }

    private void ServerSendPlayerSetPingJuNo_msg()
    {
        GameStartManager.DebugLog("对手拒绝了你的和棋请求...");
    }

    private void ServerSendOpenPingJuPanel_msg()
    {
        if (openPingJuPanelHandler != null)
        {
            openPingJuPanelHandler();
        }
    }

    private void ServerSendOnePlayerQuit_msg()
    {
        GameStartManager.DebugLog("对手认输了,您获胜了!");
    }

    private void ServerSendGameOver_msg(object value)
    {
        if (gameOverHandler != null)
        {
            // The game-over callback runs before SetIsFight, so the subscriber still sees the
            // fight state as it was. When no handler is registered, both steps are skipped
            // together.
            gameOverHandler(value);
            WQZControl.Instance.SetIsFight();//这里把游戏战斗状态设置为非战斗状态
        }
    }

    private void ServerSendChessPosition_msg(object value)
    {
        if (sendChessPosHandler != null)
        {
            sendChessPosHandler(value);
        }
    }

    private void ServerSendCurrentUserID_msg(object value)
    {
        // Unboxing with (int) needs the payload to be a boxed int exactly; a boxed long, a string
        // or null would throw here.
        WQZData.Instance.SetUserID((int)value);
    }
    /// <summary>
    /// 谁是黑棋
    /// </summary>
    /// <param name="value"></param>
    private void ServerSendFightWhoIsBlack_msg(object value)
    {
        int isBlackID = (int)value;
        UnityEngine.Debug.Log("设置了黑棋的ID:" + isBlackID);
        // Stores the black side's user ID for later comparison with the ID saved by
        // ServerSendCurrentUserID_msg, so the two messages may arrive in either order.
        WQZData.Instance.SetBlackID(isBlackID);

    }
    /// <summary>
    /// 向客户端发送战斗开始,并将数据发送出去用于显示
    /// </summary>
    /// <param name="value"></param>
    private void ServerSendFightShow_msg(object value)
    {
        showHandler(value);
    }



}
