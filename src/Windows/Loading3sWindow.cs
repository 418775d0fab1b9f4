/*
 * Counts frame time from zero set in OnAwake; once it reaches 3 seconds it loads WZQHomeScene and
 * closes itself. Every frame at or past 3 repeats both calls until the close takes effect.
 */
using UnityEngine;

/// <summary>
/// 登录成功后的加载 3秒后进入大厅场景
/// </summary>
public class Loading3sWindow : Window
{
    private float time;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        time = 0;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        time += Time.deltaTime;
        if (time >= 3)
        {
            Singleton<GameSceneManager>.Instance.LoadScene(MyWZQScene.WZQHomeScene);
            UIManagerTools.Instance.CloseLoading3sPanel();
        }
    }
}
