/*
 * Handles GAMEHALL messages: user data sent on login or on request replaces the WQZUserCenter
 * state, and gold-box results notify optional static callbacks and show the gold panel. Messages
 * with other subcodes are ignored.
 */
using Protocol.Dto.AccountDto;
using Protocol.Dto.RankingListDto;
using UnityEngine;

public delegate void OnOpenBoxReturnHandler();

public delegate void OnGetBoxCallBack();

public class GameHallHandler : BaseHandler
{
    public static OnOpenBoxReturnHandler openReturnHandler;
    /// <summary>
    /// Static, so the subscriber set here stays in place across GameHallHandler instances until it
    /// is reassigned.
    /// </summary>
    public static OnGetBoxCallBack onGetBoxCallBack;//在获取宝箱后发送回调

    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            case GameHallProtocol.GETUSERCENTERDATA:
                ServerSendUserCenterData_msg(value);
                break;

            case GameHallProtocol.RETRUNLOGINDATA:
                ServerSendOnLoginReturnUserData_msg(value);
                break;

            case GameHallProtocol.GETBOXGOLD:
                ServerSendGoldBoxOpenResult_msg(value);
                break;

            case GameHallProtocol.GETBOXCALLBACK:
                ServerGetBoxCallback_msg();
                break;

        }
    }

    private void ServerGetBoxCallback_msg()
    {
        if (onGetBoxCallBack != null)
        {
            onGetBoxCallBack();
        }
    }

    private void ServerSendGoldBoxOpenResult_msg(object value)
    {
        // Unboxed before anything else, so a payload that is not an int throws before the callback
        // or the gold panel runs. After that, the panel is shown whether or not openReturnHandler
        // is set.
        int getGold = (int)value;
        if (openReturnHandler != null)
        {
            openReturnHandler();

        }
        GoldManager.Instance.AddGoldShowPanel(getGold);
    }

    private void ServerSendOnLoginReturnUserData_msg(object value)
    {
        // A null payload passes the cast and is filtered out by the check below, while a payload
        // of another type throws InvalidCastException.
        UserDataDto dto = (UserDataDto)value;
        if (dto != null)
        {
            WQZUserCenter.Instance.Init(dto);
            UnityEngine.Debug.Log("用户数据同步成功");
        }
    }

    private void ServerSendUserCenterData_msg(object value)
    {
        UserDataDto dto = (UserDataDto)value;
        if (dto != null)
        {
            WQZUserCenter.Instance.Init(dto);
        }
    }
}
