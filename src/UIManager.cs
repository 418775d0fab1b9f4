/*
 * Manages UI windows as plain objects paired with instantiated prefabs. Window types are
 * registered by name at Init. OpenWindow either creates a window by reflection and loads its
 * prefab from the AssetBundle folder chosen by object name, or re-shows an existing one. Open
 * windows stay in mWindowDic until destroyed, hidden ones included, and OnUpdate ticks every
 * entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// Keyed by window name, not prefab name; an entry stays here while the window is hidden and
    /// leaves only when it is destroyed.
    /// </summary>
    private Dictionary<string, Window> mWindowDic = new Dictionary<string, Window>();//窗口字典 当前打开了的窗口
    private Dictionary<string, Type> mRegisterDic = new Dictionary<string, Type>();//窗口注册字典 全部窗口
    private RectTransform uiRoot;
    private RectTransform uiWindRoot;
    private Camera uiCamer;
    private float uiCanvasRate;
    private EventSystem uiEvent;


    public void Init(RectTransform mUIRoot, RectTransform mWindowRoot, EventSystem mUiEvent, Camera mUICamer)
    {
        this.uiRoot = mUIRoot;
        this.uiWindRoot = mWindowRoot;
        this.uiCamer = mUICamer;
        this.uiEvent = mUiEvent;
        // Pixels per world unit for the UI camera. For example, with a screen 1080 pixels high and
        // an orthographic size of 5, the rate is 1080 / 10 = 108.
        uiCanvasRate = Screen.height / (mUICamer.orthographicSize * 2);
        Debug.Log("UI管理者初始化完成......");
        RigisterWind();
    }
    /// <summary>
    /// 窗体的注册 草书窗口的注册
    /// </summary>
    private void RigisterWind()
    {
        // Dictionary.Add throws on a duplicate key, so clearing first lets Init run more than
        // once.
        mRegisterDic.Clear();
        mRegisterDic.Add("LoadingWindow", typeof(LoadingWindow));
        mRegisterDic.Add("HomeWindow", typeof(HomeWindow));
        mRegisterDic.Add("WZQLoginWindow", typeof(WZQLoginWindow));
        mRegisterDic.Add("Loading3sWindow", typeof(Loading3sWindow));
        mRegisterDic.Add("WZQHomeWindow", typeof(WZQHomeWindow));
        mRegisterDic.Add("WZQFightWindow", typeof(WZQFightWindow));
        mRegisterDic.Add("UserCenterWindow", typeof(UserCenterWindow));
        mRegisterDic.Add("GoldVideoWindow", typeof(GoldVideoWindow));
        mRegisterDic.Add("GoldBoxWindow", typeof(GoldBoxWindow));
        mRegisterDic.Add("GoldShowWindow", typeof(GoldShowWindow));
        mRegisterDic.Add("RankListWindow", typeof(RankListWindow));
        mRegisterDic.Add("OpenRoomModelWindow", typeof(OpenRoomModelWindow));
        mRegisterDic.Add("SetWindow", typeof(SetWindow));
        mRegisterDic.Add("GetBaoXiangWindow", typeof(GetBaoXiangWindow));
        mRegisterDic.Add("UserBookWindow", typeof(UserBookWindow));
        Debug.Log("UI窗口注册完成...");
    }
    /// <summary>
    /// 通过物体名获取路径
    /// </summary>
    /// <param name="objName"></param>
    /// <returns></returns>
    private string GetPathByWindowName(string objName)
    {
        // Maps prefab names to AssetBundle folders under streamingAssets/GameRes; any name not
        // listed returns null.
        if (objName == "LoadingPanel")
        {
            return Application.streamingAssetsPath + "/GameRes" + "/uihigh";
        }
        else if (objName == "HomePanel")
        {
            return Application.streamingAssetsPath + "/GameRes" + "/uilow";
        }
        else if (objName == "WZQLoginPanel" || objName == "Loading3sPanel" || objName == "WZQHomePanel" || objName == "WZQFightPanel" || objName == "UserCenterPanel" || objName == "GoldVideoPanel")
        {
            return Application.streamingAssetsPath + "/GameRes" + "/wzqui";
        }
        else if (objName == "GoldBoxPanel" || objName == "GoldShowPanel" || objName == "RankListPanel" || objName == "OpenRoomModelPanel" || objName == "SetPanel" || objName == "GetBaoXiangPanel" || objName == "UserBookPanel")
        {
            return Application.streamingAssetsPath + "/GameRes" + "/wzqminiui";
        }
        return null;
    }
    

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="objName">加载资源名</param>
    /// <param name="isLoadNewSceneDestroy">是否跨场景销毁</param>
    /// <param name="windName">窗口名.用于加载和管理窗口</param>
    /// <param name="paraList">初始化的额外数据</param>
    public Window OpenWindow(string objName, bool isLoadNewSceneDestroy, string windName, bool isTop, params object[] paraList)
    {
        // An existing window is reused, so a second OpenWindow with the same name never loads a
        // second prefab.
        Window newWind = FindWindowByName<Window>(windName);
        if (newWind == null)
        {
            //创建窗口
            Type wType = null;
            // Only names registered in RigisterWind can be created; any other name logs an error
            // and returns null.
            if (mRegisterDic.TryGetValue(windName, out wType))
            {
                //反射生成窗口对象
                newWind = Activator.CreateInstance(wType) as Window;
                if (newWind == null)
                {
                    Debug.LogError("创建窗口失败,实例化失败:" + windName);
                    return null;
                }
            }
            else
            {
                Debug.LogError("尝试创建的Window不存在注册,windName窗口名:" + windName);
                return null;
            }
            string path = GetPathByWindowName(objName);
            // The object name decides both the bundle path and the asset, while windName decides
            // the class; the two are passed separately and can differ.
            GameObject gameObj = Singleton<ResManager>.Instance.ResLoadInstanceGameObjct(objName, path, isLoadNewSceneDestroy, uiWindRoot);
            if (gameObj == null)
            {
                Debug.LogError("创建窗口失败,实例化失败:" + windName);
                return null;
            }

            newWind.objName = objName;
            newWind.MyGameObj = gameObj;
            newWind.MyTransform = gameObj.transform;
            newWind.MyWindowName = windName;
            //调用初始化方法
            newWind.OnAwake(paraList);
            // OnAwake runs before the sibling order is set and before OnShow, so setup in OnAwake
            // sees the window at its default position in the hierarchy.
            if (isTop)
            {
                gameObj.transform.SetAsLastSibling();
            }

            newWind.OnShow(paraList);

            // The check guards Add against a duplicate key.
            if (!mWindowDic.ContainsKey(windName))
            {
                mWindowDic.Add(windName, newWind);
            }
        }
        else
        {
            //已经有窗口了则显示窗口
            ShowWindow(windName, isTop, paraList);

        }
        // In the reuse branch, the returned window is the existing instance, not a new one.
        return newWind;
    }
    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="windName">窗口名.用于加载和管理窗口</param>
    /// <param name="parms">显示窗口相关参数</param>
    public void ShowWindow(string windName, bool isTop, params object[] parms)
    {
        Window wind = FindWindowByName<Window>(windName);
        ShowWindow(wind, isTop, parms);
    }
    /// <summary>
    /// 做顶层显示
    /// </summary>
    /// <param name="window"></param>
    /// <param name="parms"></param>
    public void ShowWindow(Window window, bool isTop, params object[] parms)
    {
        if (window != null && window.MyGameObj != null)
        {
            // An already visible window is left untouched, so OnShow is not called again and isTop
            // has no effect on it.
            if (!window.MyGameObj.activeSelf)//隐藏情况下进行显示
            {
                window.MyGameObj.SetActive(true);
                if (isTop)
                {
                    window.MyGameObj.transform.SetAsLastSibling();
                }
                window.OnShow(parms);
            }
        }
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="windName">窗口名</param>
    /// <param name="isDestory">是否销毁(过场景是否清除UI)</param>
    public void CloseWindow(string windName, bool isDestory)
    {
        Window wind = this.FindWindowByName<Window>(windName);
        CloseWindow(wind, isDestory);
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="windName">窗口名</param>
    /// <param name="isDestory">是否销毁</param>
    public void CloseWindow(Window window, bool isDestory)
    {
        //如果不为空则进行操作
        if (window != null)
        {
            // Removed from the dictionary only when destroyed. A hidden window stays, so a later
            // OpenWindow with the same name shows it again instead of creating a second copy.
            if (isDestory)
            {
                if (this.mWindowDic.ContainsKey(window.MyWindowName))
                {
                    this.mWindowDic.Remove(window.MyWindowName);
                }
                //直接删除资源包中的物体
                window.OnClose();
                // The path is rebuilt from the object name so the instance is released back
                // through the same bundle it was loaded from.
                string path = GetPathByWindowName(window.objName);
                if (path == null)
                {
                    Debug.LogError("无法找到该AB路径,窗口名:" + window.MyWindowName);
                    return;
                }
                Singleton<ResManager>.Instance.ReleaseInsGameObject(path, window.MyGameObj);
            }
            else
            {
                //直接隐藏资源包的物体 当打开事隐藏的物体 会直接进行显示
                HideWindow(window);//UI_Root下面的物体会加载 场景的Destory从而被影响
            }
        }
    }
    /// <summary>
    /// 所有的窗口名字 关闭窗口
    /// </summary>
    public void CloseAllWindow()
    {
        // The values are copied first because CloseWindow with destroy removes entries, and
        // removing from a dictionary while enumerating it throws InvalidOperationException.
        List<Window> winList = new List<Window>();

        foreach (var win in mWindowDic.Values)
        {
            winList.Add(win);
        }
        foreach (var win in winList)
        {
            this.CloseWindow(win, true);
        }
        winList.Clear();
        winList = null;
    }
    /// <summary>
    /// 隐藏窗口
    /// </summary>
    /// <param name="windName">窗口名</param>
    public void HideWindow(string windName)
    {
        Window wind = FindWindowByName<Window>(windName);
        HideWindow(wind);
    }
    /// <summary>
    /// 隐藏窗口
    /// </summary>
    /// <param name="window"></param>
    public void HideWindow(Window window)
    {
        // OnHide runs before the object is deactivated, so the window can still reach its active
        // objects in that hook.
        if (window != null)
        {
            window.OnHide();
            window.MyGameObj.SetActive(false);
        }
    }
    /// <summary>
    /// 隐藏UI根节点
    /// </summary>
    /// <param name="isActive"></param>
    public void HideUIRoot(bool isActive = false)
    {
        if (uiRoot != null)
        {
            uiRoot.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// 刷新窗口
    /// </summary>
    public void OnUpdate()
    {
        // Iterating a copy means a window that opens or closes windows from its own OnUpdate does
        // not change the dictionary during enumeration.
        List<Window> tempList = new List<Window>();
        foreach (var win in this.mWindowDic.Values)
        {
            tempList.Add(win);
        }
        foreach (var win in tempList)
        {
            win.OnUpdate();
        }
        tempList.Clear();
        tempList = null;


    }
    /// <summary>
    /// 发送消息到窗口,使用委托的方式发送给窗口
    /// </summary>
    /// <param name="windName"></param>
    /// <param name="msgID"></param>
    /// <param name="paraList"></param>
    public void SendMessageToWindow(string windName, UIMsgID msgID, params object[] paraList)
    {
        // Only windows currently in the dictionary can receive messages, including hidden ones.
        Window window = this.FindWindowByName<Window>(windName);
        if (window == null)
        {
            Debug.LogError("没找到该UI:" + windName);
            return;
        }
        window.OnSendMessage(windName, msgID, paraList);
    }
    /// <summary>
    /// 切换窗口
    /// </summary>
    /// <param name="windName">窗口名</param>
    /// <param name="parms">窗口参数</param>
    public void SwitchOnlyWindow(string objName, bool isLoadNewSceneDestroy, string windName, bool bTop, params object[] parList)
    {
        // Every tracked window is destroyed, hidden ones included, before the new one is opened.
        CloseAllWindow();
        OpenWindow(objName, isLoadNewSceneDestroy, windName, bTop, parList);
    }
    /// <summary>
    /// 设置选中对象
    /// </summary>
    /// <param name="obj"></param>
    public void SetNormalSelectObj(GameObject obj)
    {
        // Falls back to the scene's current EventSystem when none was given at Init.
        if (uiEvent == null)
        {
            uiEvent = EventSystem.current;
        }
        uiEvent.firstSelectedGameObject = obj;
    }
    /// <summary>
    /// 通过窗口名查找窗口
    /// </summary>
    /// <param name="windName"></param>
    /// <returns></returns>
    private T FindWindowByName<T>(string windName) where T : Window
    {
        Window window = null;
        if (mWindowDic.TryGetValue(windName, out window))
        {
            // A window stored under this name with another type makes the cast throw
            // InvalidCastException, while a missing name returns null.
            return (T)window;
        }
        return null;
    }

}
