// Stand-in for the ad service, which cannot be had here: it is compiled into the game. A reward
// video counts as watched when a reward ad was loaded; showing it uses that ad up and loads the next.
using UnityEngine;

public class AdManager : Singleton<AdManager>
{
    private bool isInit;
    private bool isRewardLoaded;

    public void Init()
    {
        isInit = true;
        Debug.Log("广告初始化");
    }

    public void LoadRewardAd()
    {
        isRewardLoaded = isInit;
    }

    /// <summary>
    /// 播放激励视频 回调是否看完
    /// </summary>
    public void ShowRewardVideo(System.Action<bool> onFinish)
    {
        bool watched = isRewardLoaded;
        isRewardLoaded = false;
        LoadRewardAd();
        onFinish(watched);
    }
}
