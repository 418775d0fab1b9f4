/*
 * Drives the hot-update screen. Init registers error handlers and checks network reachability
 * before asking HotFixManager for the version. If an update exists, the size is shown and the
 * player must press download; on a mobile carrier network, a second prompt offers download or
 * quit. The download coroutine then runs on this panel while OnUpdate refreshes the speed and
 * slider. Both the finish callback and the no-update path lead to GoStart.
 */
using UnityEngine;
using UnityEngine.UI;

public class HotfixPanel : MonoSingleton<HotfixPanel>
{
    public Slider slideShow;//劲度条
    public Text showDes;//进行下载描述
    public Text showNumber;//进度数字显示
    public Text disTx;
    public Button btnDown;
    public GameObject hotShowObj;


    public GameObject hotPromptObj;
    public Text hotPromptTx;
    public Button btnQuit;
    public Button btnPromptDown;

    /// <summary>
    /// Seconds since the download began, used as the divisor for the speed display.
    /// </summary>
    private float mSumTime;//计时器

    /// <summary>
    /// Subscribes to HotFixManager events before HotFix starts any request, so errors raised during
    /// the version check are reported.
    /// </summary>
    public void Init()
    {
        //注册错误回调
        Singleton<HotFixManager>.Instance.ServerInfoError += ServerInfoError;
        Singleton<HotFixManager>.Instance.ItemError += ItemError;
        this.mSumTime = 0;
        slideShow.value = 0;
        HotFix();
    }
    /// <summary>
    /// Not a Unity message, so it only runs when other code calls it each frame, and it does
    /// nothing until HotFixManager reports that downloading has started.
    /// </summary>
    public void OnUpdate()
    {
        if (Singleton<HotFixManager>.Instance.StartDownLoad)
        {
            ShowUI();
        }
    }


    private void ShowUI()
    {
        this.mSumTime = this.mSumTime + Time.deltaTime;
        // For example, if GetLoadSize returns 2048 after 2 seconds, the speed is 2048 / 1024 / 2 =
        // 1, shown as 1.00m/s. The first frame already has a nonzero mSumTime because deltaTime is
        // added first.
        float speed = Singleton<HotFixManager>.Instance.GetLoadSize() / 1024f / this.mSumTime;
        string speedTx = string.Format("{0:F}m/s", speed);
        ShowUIChange("下载速度:", speedTx);
        slideShow.value = Singleton<HotFixManager>.Instance.GetProgress();
    }


    /// <summary>
    /// 热更资源包
    /// </summary>
    private void HotFix()
    {
        // With no network at all, the flow stops after the log and the player is never sent on to
        // the game.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameStartManager.DebugLog("网络异常,请退出重新检查网络更新资源");
            return;
        }
        CheckVersion();
    }
    /// <summary>
    /// 检测版本更新
    /// </summary>
    private void CheckVersion()
    {

        // The lambda runs when the version check completes, so the download button only gets its
        // listener once an update is known to exist.
        Singleton<HotFixManager>.Instance.CheckVersion((hot) =>
        {
            if (hot)
            {
                hotShowObj.SetActive(true);
                // LoadSumSize is divided by 1024 for display; the shown unit assumes it is counted
                // in KB.
                string disSize = string.Format("{0:F}/m。", Singleton<HotFixManager>.Instance.LoadSumSize / 1024f);
                disTx.text = "当前版本" + Singleton<HotFixManager>.Instance.CurVersion + ",热更资源大小" + disSize;
                if (btnDown != null)
                {
                    btnDown.onClick.AddListener(OnDownClick);
                }
            }
            else
            {
                Debug.Log("无热更直接进入游戏");
                //如果为最新版本直接启动游戏的图片显示
                GoStart();
            }
        });

    }

    /// <summary>
    /// 触摸下载事件监听
    /// </summary>
    private void OnDownClick()
    {
        hotShowObj.SetActive(false);
        // Only mobile builds on carrier data show the extra prompt; desktop builds and mobile on
        // Wi-Fi start the download at once.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                hotPromptObj.SetActive(true);
                hotPromptTx.text = "当前消耗的是手机流量下载,建议当手机连接Wifi时下载资源,当前版本" + Singleton<HotFixManager>.Instance.CurVersion + ",热更资源大小" + Singleton<HotFixManager>.Instance.LoadSumSize / 1024f + "/m";
                if (btnPromptDown != null)
                {
                    btnPromptDown.onClick.AddListener(OnbtnPromptDownClick);
                }
                if (btnQuit != null)
                {
                    btnQuit.onClick.AddListener(OnbtnQuitClick);
                }
            }
            else
            {
                StartDownLoadAB();
            }
        }
        else
        {
            //直接下载
            StartDownLoadAB();
        }
    }

    private void OnbtnQuitClick()
    {
        Application.Quit();
    }
    private void OnbtnPromptDownClick()
    {
        hotPromptObj.SetActive(false);
        StartDownLoadAB();

    }
    /// <summary>
    /// 开始下载资源
    /// </summary>
    private void StartDownLoadAB()
    {
        // Resetting the timer here makes the speed count from the download start rather than from
        // when the panel opened.
        mSumTime = 0f;
        //开始进行热更下载
        StartCoroutine(Singleton<HotFixManager>.Instance.StartDownLoadAB(OnDownLoadFinishCallBack));

    }
    private void ShowUIChange(string strDes, string numStr)
    {
        showDes.text = strDes;
        showNumber.text = numStr;
    }
    /// <summary>
    /// 下载回调
    /// </summary>
    private void OnDownLoadFinishCallBack()
    {
        //下载完成进入游戏
        GoStart();
    }
    /// <summary>
    /// 下载进入游戏主界面
    /// </summary>
    private void GoStart()
    {
        MonoSingleton<GameStartManager>.Instance.StartGoGameHomePanel();
    }
    private void ItemError(string obj)
    {
        GameStartManager.DebugLog("资源下载失败,请检查资源:" + obj);
    }

    private void ServerInfoError()
    {
        GameStartManager.DebugLog("服务器列表获取失败,请检查网络是否正常,请尝试重新下载......");
    }
    private void LoadNewDown()
    {
        Singleton<HotFixManager>.Instance.CheckVersion((hot) =>
        {
            if (hot)
            {
                StartDownLoadAB();
            }
            else
            {
                OnDownLoadFinishCallBack();
            }
        });
    }

    /// <summary>
    /// The HotFixManager singleton outlives this panel, so its events would keep references to a
    /// destroyed panel unless removed here.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<HotFixManager>.Instance.ServerInfoError -= ServerInfoError;
        Singleton<HotFixManager>.Instance.ItemError -= ItemError;
        if (btnDown != null)
        {
            btnDown.onClick.RemoveAllListeners();
        }

        if (btnQuit != null)
        {
            btnQuit.onClick.RemoveAllListeners();
        }
        if (btnPromptDown != null)
        {
            btnPromptDown.onClick.RemoveAllListeners();
        }
    }

}
