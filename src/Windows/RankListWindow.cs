/// <summary>
/// 排行榜 显示本地缓存的排行
/// </summary>
public class RankListWindow : Window
{
    private RankListPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<RankListPanel>();
        AddButtonClickListener(panel.btnClose, OnCloseClick);
    }

    public override void OnShow(params object[] parms)
    {
        base.OnShow(parms);
        // Reads the locally stored ranking each time the window is shown; null leaves the list
        // empty.
        RankDataDic data = RankManager.Instance.Read();
        string str = "";
        if (data != null)
        {
            for (int i = 0; i < data.rankingUserDatas.Count; i++)
            {
                // Rows are numbered from 1 in stored order, e.g. the first becomes "1 name 120",
                // and each ends with a newline.
                str += (i + 1) + " " + data.rankingUserDatas[i].name + " " + data.rankingUserDatas[i].scord + "\n";
            }
        }
        panel.rankListTx.text = str;
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        UIManagerTools.Instance.CloseRankListPanel();
    }
}
