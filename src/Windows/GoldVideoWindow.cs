/*
 * Shows the box count from WQZUserCenter and offers two actions: watching a reward video, which on
 * success asks the server for a box, and opening a box, which hands over to GoldBoxWindow. Both
 * GameHallHandler events redraw the count; a granted box also opens the GetBaoXiang prompt.
 * Handlers are added in OnAwake and removed in OnClose.
 */
using Protocol.Code;
using Protocol.Dto.AccountDto;

/// <summary>
/// 商店 看视频获得宝箱,打开宝箱
/// </summary>
public class GoldVideoWindow : Window
{
    private GoldVideoPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<GoldVideoPanel>();
        AddButtonClickListener(panel.btnVideo, OnVideoClick);
        AddButtonClickListener(panel.btnOpenBox, OnOpenBoxClick);
        AddButtonClickListener(panel.btnClose, OnCloseClick);
        GameHallHandler.onGetBoxCallBack += OnGetBoxCallBack;
        GameHallHandler.openReturnHandler += ShowBoxCount;
        ShowBoxCount();
    }

    private void ShowBoxCount()
    {
        UserDataDto dto = WQZUserCenter.Instance.GetUserData();
        // Before login data is stored the user data is null, and the label keeps its previous
        // text.
        if (dto != null)
        {
            panel.boxCountTx.text = dto.coinkey + "个";
        }
    }

    /// <summary>
    /// 获得了宝箱
    /// </summary>
    private void OnGetBoxCallBack()
    {
        ShowBoxCount();
        UIManagerTools.Instance.OpenGetBaoXiangPanel();
    }

    private void OnVideoClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // The callback's flag decides: true requests a box from the server, false only logs, so a
        // skipped video earns nothing.
        AdManager.Instance.ShowRewardVideo((watched) =>
        {
            if (watched)
            {
                MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.USER, UserCode.GET_BOX_CREQ);
            }
            else
            {
                GameStartManager.DebugLog("视频没有看完,无法获得宝箱。");
            }
        });
    }

    private void OnOpenBoxClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // Zero or fewer boxes only logs a hint, so GoldBoxWindow opens only with at least one box.
        if (WQZUserCenter.Instance.GetUserData().coinkey <= 0)
        {
            GameStartManager.DebugLog("您还没有宝箱,观看视频可以获得宝箱。");
            return;
        }
        UIManagerTools.Instance.OpenGoldBoxPanel();
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        UIManagerTools.Instance.CloseGoldVideoPanel();
    }

    public override void OnClose()
    {
        base.OnClose();
        GameHallHandler.onGetBoxCallBack -= OnGetBoxCallBack;
        GameHallHandler.openReturnHandler -= ShowBoxCount;
    }
}
