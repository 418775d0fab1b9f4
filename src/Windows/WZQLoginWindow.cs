/*
 * Sends the typed account name as a login request, or logs a hint and sends nothing if the field
 * is empty. Each click sends again.
 */
using Protocol.Code;

/// <summary>
/// 登录界面 输入账号登录
/// </summary>
public class WZQLoginWindow : Window
{
    private WZQLoginPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<WZQLoginPanel>();
        AddButtonClickListener(panel.btnLogin, OnLoginClick);
    }

    private void OnLoginClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        string account = panel.inputAccount.text;
        if (string.IsNullOrEmpty(account))
        {
            GameStartManager.DebugLog("请输入账号。");
            return;
        }
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(OpCode.ACCOUNT, AccountCode.LOGIN_CREQ, account);
    }
}
