/*
 * Drives startup from the first scene. Start sets up the UI and scene managers, hooks scene
 * loading, and runs a coroutine that copies missing data files from the build into the persistent
 * path before starting audio, networking and HotfixPanel; if any file is still missing, startup
 * stops there with a hint. Afterwards Update and FixedUpdate pass per-frame ticks to the UI,
 * HotfixPanel and network center, quitting disposes the network, and each scene load opens the
 * panel matching the scene name.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏启动 第一个场景中的物体,初始化各个管理者并驱动它们的刷新
/// </summary>
public class GameStartManager : MonoSingleton<GameStartManager>
{
    public RectTransform uiRoot;
    public RectTransform uiWindRoot;
    public EventSystem uiEvent;
    public Camera uiCamera;

    /// <summary>
    /// 需要从包里复制到持久化路径的数据文件
    /// </summary>
    private string[] dataFiles = { AllGameMsgManager.FileName, RankManager.FileName };

    void Awake()
    {
        // Keeps this object, and with it the ticks and the scene hook, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Singleton<UIManager>.Instance.Init(uiRoot, uiWindRoot, uiEvent, uiCamera);
        Singleton<GameSceneManager>.Instance.Init(this);
        SceneManager.sceneLoaded += OnSceneLoaded;
        StartCoroutine(ConfigDataIE());
    }

    /// <summary>
    /// 复制缺少的数据文件 全部都在后继续启动
    /// </summary>
    IEnumerator ConfigDataIE()
    {
        foreach (string file in dataFiles)
        {
            if (!File.Exists(Application.persistentDataPath + "/" + file))
            {
                // Waits for each copy before looking at the next file, so copies run one at a
                // time.
                yield return JsonDataManager.ConfigJsonData(file, file, () => Debug.Log("数据文件复制完成:" + file));
            }
        }
        // A second pass checks the files themselves, since the copy callback only logs and does
        // not report failure.
        foreach (string file in dataFiles)
        {
            if (!File.Exists(Application.persistentDataPath + "/" + file))
            {
                DebugLog("数据文件缺失,无法启动:" + file);
                yield break;
            }
        }
        MonoSingleton<AudioManager>.Instance.Init();
        MonoSingleton<NetMsgCenter>.Instance.Init();
        MonoSingleton<HotfixPanel>.Instance.Init();
    }

    void Update()
    {
        Singleton<UIManager>.Instance.OnUpdate();
        MonoSingleton<HotfixPanel>.Instance.OnUpdate();
    }

    void FixedUpdate()
    {
        MonoSingleton<NetMsgCenter>.Instance.OnFixedUpdate();
    }

    void OnApplicationQuit()
    {
        MonoSingleton<NetMsgCenter>.Instance.Dispose();
    }

    void OnDestroy()
    {
        // Unhooking stops a destroyed manager from still receiving scene load events.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// 场景加载完成后打开场景的窗口
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Any other scene name opens nothing.
        if (scene.name == MyWZQScene.WZQHomeScene)
        {
            Singleton<UIManagerTools>.Instance.OpenWZQHomePanel();
        }
        else if (scene.name == MyWZQScene.WZQMainScene)
        {
            MonoSingleton<WQZControl>.Instance.Init();
            Singleton<UIManagerTools>.Instance.OpenWZQFightPanel();
        }
    }

    /// <summary>
    /// 进入游戏标题界面
    /// </summary>
    public void StartGoGameHomePanel()
    {
        Singleton<UIManagerTools>.Instance.OpenHomePanel();
    }

    /// <summary>
    /// 第一次登录打开说明界面
    /// </summary>
    public void SetFirstPanel()
    {
        Singleton<UIManagerTools>.Instance.OpenUserBookPanel();
    }

    /// <summary>
    /// 给玩家的提示
    /// </summary>
    public static void DebugLog(string str)
    {
        Debug.Log("提示:" + str);
    }
}
