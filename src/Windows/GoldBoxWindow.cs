/*
 * Sends an open-box request on click and closes itself when GameHallHandler raises
 * openReturnHandler. The handler is added in OnAwake and removed in OnClose, so a reply that
 * arrives after closing no longer reaches this window.
 */
using Protocol.Code;

/// <summary>
/// 开宝箱 服务端返回金币后关闭并显示金币
/// </summary>
public class GoldBoxWindow : Window
{
    private GoldBoxPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<GoldBoxPanel>();
        AddButtonClickListener(panel.btnOpen, OnOpenClick);
        AddButtonClickListener(panel.btnClose, OnCloseClick);
        GameHallHandler.openReturnHandler += OnOpenReturn;
    }

    /// <summary>
    /// Only sends the request; the updated count and the gold come back from the server.
    /// </summary>
    private void OnOpenClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.USER, UserCode.OPEN_BOX_CREQ);
    }

    private void OnOpenReturn()
    {
        UIManagerTools.Instance.CloseGoldBoxPanel();
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        UIManagerTools.Instance.CloseGoldBoxPanel();
    }

    public override void OnClose()
    {
        base.OnClose();
        GameHallHandler.openReturnHandler -= OnOpenReturn;
    }
}
