/*
 * Base for UI windows: subclasses override the empty lifecycle hooks, and the public fields hold
 * the loaded panel object, its transform, the asset name and the window name, filled in by the
 * code that creates the window.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 窗口基类 UIManager创建并管理,MyGameObj是加载出来的面板物体
/// </summary>
public class Window
{
    public string objName;//加载资源名
    public GameObject MyGameObj;
    public Transform MyTransform;
    public string MyWindowName;//窗口名

    public virtual void OnAwake(params object[] parms)
    {
    }

    public virtual void OnShow(params object[] parms)
    {
    }

    public virtual void OnHide()
    {
    }

    public virtual void OnClose()
    {
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnSendMessage(string windName, UIMsgID msgID, params object[] parms)
    {
    }

    /// <summary>
    /// 添加按钮点击监听
    /// </summary>
    public void AddButtonClickListener(Button btn, UnityAction action)
    {
        // A null button is skipped, so a missing panel reference simply leaves no listener
        // attached.
        if (btn != null)
        {
            btn.onClick.AddListener(action);
        }
    }
}
