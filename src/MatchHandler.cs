/*
 * Handles RANKMATCH messages. A successful random match loads the fight scene directly. Room-key
 * replies and room-owner match notices go to static callbacks, and a room-key error string is
 * logged.
 */
using Protocol.Dto;
using Protocol.Dto.UserDto;
using UnityEngine;
/// <summary>
/// 获取房间号的回调
/// </summary>
/// <param name="value"></param>
public delegate void OnGetRoomKeyCallBackHandler(object value);

public delegate void OnMatchKaiFangUserHandler();

public class MatchHandler : BaseHandler
{
    /// <summary>
    /// 获取房间号的回执故事
    /// </summary>
    public static OnGetRoomKeyCallBackHandler onGetRoomKeyHandler;
    /// <summary>
    /// Invoked when the player who opened a room is matched with an opponent; if it is null, that
    /// notice is dropped.
    /// </summary>
    public static OnMatchKaiFangUserHandler onMatchRightHandler;


    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            //服务端匹配用户
            case RankMatchProtocol.MatchRightUser:
                // Random matching goes straight to the scene switch without any callback, unlike
                // the room-owner case below.
                ServerMatchingRightUser_msg();
                break;
            //获取房间号回调
            case RankMatchProtocol.SENDROOMKEYBACKBID:
                ServerSendGetRoomKey_msg(value);
                break;
            //创建人匹配到数据
            case RankMatchProtocol.KFMATCHINGID:
                ServerSendKaiFangMatchRightUser_msg();
                break;
            //房间号错误
            case RankMatchProtocol.ROOMKEYERRORID:
                // The payload is cast to string, so a non-string error payload throws instead of
                // being logged.
                GameStartManager.DebugLog((string)value);
                break;
        }
    }
    /// <summary>
    /// 开放旗的人得到的匹配信息
    /// </summary>
    private void ServerSendKaiFangMatchRightUser_msg()
    {
        if (onMatchRightHandler != null)
        {
            onMatchRightHandler();
        }
    }
    /// <summary>
    /// 获取到了房间号
    /// </summary>
    /// <param name="value"></param>
    private void ServerSendGetRoomKey_msg(object value)
    {
        if (onGetRoomKeyHandler != null)
        {
            onGetRoomKeyHandler(value);
        }
    }

    private void ServerMatchingRightUser_msg()
    {
        GameStartManager.DebugLog("匹配到了玩家");
        // LoadScene opens the loading panel and starts the coroutine before the home panel is
        // closed on the next line.
        Singleton<GameSceneManager>.Instance.LoadScene(MyWZQScene.WZQMainScene);//匹配到用户后进入战斗场景
        Singleton<UIManagerTools>.Instance.CloseWZQHomePanel();//匹配到推出匹配界面
    }

 
}
