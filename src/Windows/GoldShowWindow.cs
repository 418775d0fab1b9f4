/// <summary>
/// 显示获得的金币
/// </summary>
public class GoldShowWindow : Window
{
    private GoldShowPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<GoldShowPanel>();
        AddButtonClickListener(panel.btnClose, OnCloseClick);
    }

    /// <summary>
    /// Runs on every show, so the number and the sound are refreshed each time.
    /// </summary>
    public override void OnShow(params object[] parms)
    {
        base.OnShow(parms);
        // parms[0] must be a boxed int, as OpenGoldShowPanel passes; e.g. 2500 shows as +2500, and
        // any other type throws when unboxed.
        panel.goldTx.text = "+" + (int)parms[0];
        MonoSingleton<AudioManager>.Instance.PlayJinBiFbx();
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        UIManagerTools.Instance.CloseGoldShowPanel();
    }
}
