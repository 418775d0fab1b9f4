/// <summary>
/// 场景加载进度
/// </summary>
public class LoadingWindow : Window
{
    private LoadingPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<LoadingPanel>();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Skips the update while the object is inactive.
        if (MyGameObj.activeSelf)
        {
            // loadProgressBarNumber is a percentage: 45 gives a slider value of 0.45 and the label
            // 45%.
            panel.sliderBar.value = GameSceneManager.loadProgressBarNumber / 100f;
            panel.textNumber.text = GameSceneManager.loadProgressBarNumber + "%";
        }
    }
}
