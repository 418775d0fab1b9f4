/*
 * Settings window that loads three saved volume levels, stored as integers scaled by 100, into its
 * sliders on open. On close it writes the slider values back through AllGameMsgManager, applies
 * them to AudioManager, and asks UIManagerTools to close the panel. The quit button plays the
 * click sound and exits the application.
 */
using Protocol.Code;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面
/// </summary>
public class SetWindow : Window
{
    private SetPanel panel;
    private AllMsgData data;
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<SetPanel>();
        AddButtonClickListener(panel.btnClose, OnCloseClick);
        AddButtonClickListener(panel.btnQuit, OnQuitClick);
        // If Read returns null, the sliders keep their scene defaults and closing skips both
        // saving and applying.
        data = AllGameMsgManager.Instance.Read();
        if (data != null)
        {
            // A stored 75 becomes slider value 0.75; dividing by 100.0f keeps the result a float
            // instead of doing integer division.
            panel.bgSlider.value = data.BgValue / 100.0f;
            panel.fbxSlider.value = data.FbxValue / 100.0f;
            panel.btnSlider.value = data.BtnValue / 100.0f;
        }
    }

    private void OnQuitClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        Application.Quit();
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        if (data != null)
        {
            // The cast truncates, so a slider at 0.456 is saved as 45, not 46.
            data.BgValue = (int)(panel.bgSlider.value * 100);
            data.FbxValue = (int)(panel.fbxSlider.value * 100);
            data.BtnValue = (int)(panel.btnSlider.value * 100);
            AllGameMsgManager.Instance.Write(data);
            MonoSingleton<AudioManager>.Instance.SetAudio(panel.bgSlider.value, panel.fbxSlider.value, panel.btnSlider.value);
        }
        UIManagerTools.Instance.CloseSetPanel();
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
