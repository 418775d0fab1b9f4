/*
 * Lets the user create a room or join one by key, both through OpCode.MATCHING. A created room's
 * key comes back through MatchHandler.onGetRoomKeyHandler and is shown. When matching succeeds,
 * onMatchRightHandler loads WZQMainScene and closes WZQHomeWindow. Both handlers are added in
 * OnAwake and removed in OnClose.
 */
using Protocol.Code;

/// <summary>
/// 开房 创建房间得到房间号,或输入房间号加入
/// </summary>
public class OpenRoomModelWindow : Window
{
    private OpenRoomModelPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<OpenRoomModelPanel>();
        AddButtonClickListener(panel.btnCreate, OnCreateClick);
        AddButtonClickListener(panel.btnJoin, OnJoinClick);
        AddButtonClickListener(panel.btnClose, OnCloseClick);
        MatchHandler.onGetRoomKeyHandler += OnGetRoomKey;
        MatchHandler.onMatchRightHandler += OnMatchRight;
    }

    private void OnCreateClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.MATCHING, MatchingCode.CREATE_ROOM_C);
    }

    private void OnJoinClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // The key is sent as raw text; only an empty field is rejected, so the receiver has to
        // parse it.
        string key = panel.inputRoomKey.text;
        if (string.IsNullOrEmpty(key))
        {
            GameStartManager.DebugLog("请输入房间号。");
            return;
        }
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.MATCHING, MatchingCode.JOIN_ROOM_C, key);
    }

    private void OnGetRoomKey(object value)
    {
        // value is appended through its ToString, e.g. a key of 4821 follows the prefix.
        panel.roomKeyTx.text = "房间号:" + value;
    }

    /// <summary>
    /// 有人加入了自己的房间 进入对战
    /// </summary>
    private void OnMatchRight()
    {
        GameStartManager.DebugLog("匹配到了玩家");
        Singleton<GameSceneManager>.Instance.LoadScene(MyWZQScene.WZQMainScene);
        Singleton<UIManagerTools>.Instance.CloseWZQHomePanel();
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        UIManagerTools.Instance.CloseOpenRoomRankPanel();
    }

    public override void OnClose()
    {
        base.OnClose();
        MatchHandler.onGetRoomKeyHandler -= OnGetRoomKey;
        MatchHandler.onMatchRightHandler -= OnMatchRight;
    }
}
