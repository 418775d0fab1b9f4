/// <summary>
/// 标题界面 开始按钮打开登录
/// </summary>
public class HomeWindow : Window
{
    private HomePanel panel;

    /// <summary>
    /// Finds HomePanel on the window object and wires its start button.
    /// </summary>
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<HomePanel>();
        AddButtonClickListener(panel.btnStart, OnStartClick);
    }

    /// <summary>
    /// Only opens the login window; HomeWindow itself is not closed here.
    /// </summary>
    private void OnStartClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        UIManagerTools.Instance.OpenWZQLoginPanel();
    }
}
