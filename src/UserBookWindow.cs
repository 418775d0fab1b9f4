/*
 * Help-book window whose only behaviour is a close button that plays the click sound and asks
 * UIManagerTools to close this panel; the other overrides just defer to Window.
 */
using UnityEngine;

public class UserBookWindow : Window
{
    private UserBookPanel panel;
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<UserBookPanel>();
        AddButtonClickListener(panel.btnClose, OnCloseClick);
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        UIManagerTools.Instance.CloseUserBookPanel();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
