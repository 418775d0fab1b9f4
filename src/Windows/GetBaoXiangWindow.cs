/// <summary>
/// 获得宝箱的提示 可以直接打开
/// </summary>
public class GetBaoXiangWindow : Window
{
    private GetBaoXiangPanel panel;

    /// <summary>
    /// Wires the two buttons once, when the window is created.
    /// </summary>
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<GetBaoXiangPanel>();
        AddButtonClickListener(panel.btnOpen, OnOpenClick);
        AddButtonClickListener(panel.btnClose, OnCloseClick);
    }

    /// <summary>
    /// Swaps this prompt for GoldBoxWindow, where the open request is sent.
    /// </summary>
    private void OnOpenClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        UIManagerTools.Instance.CloseGetBaoXiangPanel();
        UIManagerTools.Instance.OpenGoldBoxPanel();
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        UIManagerTools.Instance.CloseGetBaoXiangPanel();
    }
}
