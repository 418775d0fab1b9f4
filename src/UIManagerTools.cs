/// <summary>
/// 每个窗口的打开关闭 窗口名对应面板预制体名
/// </summary>
public class UIManagerTools : Singleton<UIManagerTools>
{
    /// <summary>
    /// Every Open* method except the two SwitchOnlyWindow ones routes here with the same fixed
    /// flags; parms is forwarded to UIManager.OpenWindow, which is how OpenGoldShowPanel hands
    /// GoldShowWindow its amount.
    /// </summary>
    private void Open(string objName, string windName, params object[] parms)
    {
        Singleton<UIManager>.Instance.OpenWindow(objName, false, windName, true, parms);
    }

    /// <summary>
    /// Shared by every Close* method, each of which passes true to UIManager.CloseWindow.
    /// </summary>
    private void Close(string windName)
    {
        Singleton<UIManager>.Instance.CloseWindow(windName, true);
    }

    public void OpenLoadingPanel() { Open("LoadingPanel", "LoadingWindow"); }
    /// <summary>
    /// Bypasses Close and passes false to CloseWindow, so the loading window is closed with a
    /// different flag from every other window here.
    /// </summary>
    public void HideLoadingPanel() { Singleton<UIManager>.Instance.CloseWindow("LoadingWindow", false); }

    public void OpenHomePanel() { Open("HomePanel", "HomeWindow"); }
    public void CloseHomePanel() { Close("HomeWindow"); }

    public void OpenWZQLoginPanel() { Open("WZQLoginPanel", "WZQLoginWindow"); }
    public void CloseWZQLoginPanel() { Close("WZQLoginWindow"); }

    /// <summary>
    /// 登录成功 关闭其他所有窗口只留加载界面
    /// </summary>
    public void OpenLoading3sPanel() { Singleton<UIManager>.Instance.SwitchOnlyWindow("Loading3sPanel", false, "Loading3sWindow", true); }
    /// <summary>
    /// Loading3sWindow calls this itself once its timer reaches three seconds.
    /// </summary>
    public void CloseLoading3sPanel() { Close("Loading3sWindow"); }

    /// <summary>
    /// OpenRoomModelWindow closes this right after it starts loading WZQMainScene.
    /// </summary>
    public void OpenWZQHomePanel() { Open("WZQHomePanel", "WZQHomeWindow"); }
    public void CloseWZQHomePanel() { Close("WZQHomeWindow"); }

    /// <summary>
    /// 进入对战 关闭大厅留下的其他窗口
    /// </summary>
    public void OpenWZQFightPanel() { Singleton<UIManager>.Instance.SwitchOnlyWindow("WZQFightPanel", false, "WZQFightWindow", true); }
    public void CloseWZQFightPanel() { Close("WZQFightWindow"); }

    public void OpenUserCenterPanel() { Open("UserCenterPanel", "UserCenterWindow"); }
    public void CloseUserCenterPanel() { Close("UserCenterWindow"); }

    public void OpenSetPanel() { Open("SetPanel", "SetWindow"); }
    public void CloseSetPanel() { Close("SetWindow"); }

    public void OpenUserBookPanel() { Open("UserBookPanel", "UserBookWindow"); }
    public void CloseUserBookPanel() { Close("UserBookWindow"); }

    public void OpenGoldVideoPanel() { Open("GoldVideoPanel", "GoldVideoWindow"); }
    public void CloseGoldVideoPanel() { Close("GoldVideoWindow"); }

    /// <summary>
    /// Reached from GetBaoXiangWindow's open button and from GoldVideoWindow when the user holds at
    /// least one box.
    /// </summary>
    public void OpenGoldBoxPanel() { Open("GoldBoxPanel", "GoldBoxWindow"); }
    public void CloseGoldBoxPanel() { Close("GoldBoxWindow"); }

    /// <summary>
    /// gold becomes parms[0], which GoldShowWindow.OnShow unboxes as int and shows with a plus
    /// sign, e.g. 3000 gives +3000.
    /// </summary>
    public void OpenGoldShowPanel(int gold) { Open("GoldShowPanel", "GoldShowWindow", gold); }
    public void CloseGoldShowPanel() { Close("GoldShowWindow"); }

    public void OpenGetBaoXiangPanel() { Open("GetBaoXiangPanel", "GetBaoXiangWindow"); }
    public void CloseGetBaoXiangPanel() { Close("GetBaoXiangWindow"); }

    public void OpenRankListPanel() { Open("RankListPanel", "RankListWindow"); }
    public void CloseRankListPanel() { Close("RankListWindow"); }

    /// <summary>
    /// Opens the OpenRoomModel window; that window's close button comes back through
    /// CloseOpenRoomRankPanel.
    /// </summary>
    public void OpenOpenRoomRankPanel() { Open("OpenRoomModelPanel", "OpenRoomModelWindow"); }
    public void CloseOpenRoomRankPanel() { Close("OpenRoomModelWindow"); }
}
