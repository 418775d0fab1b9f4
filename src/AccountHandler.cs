/*
 * Routes account replies by subcode: a login result of 0 opens the loading panel and any other
 * value only logs a hint, while rename and version replies go to static callbacks that other code
 * sets. Each callback field holds one delegate, and a reply arriving while it is null is dropped.
 */
using Protocol.Code;
using UnityEngine;

/// <summary>
/// 账号消息: 登录结果, 改名结果, 版本
/// </summary>
public class AccountHandler : BaseHandler
{
    /// <summary>
    /// 改名成功的回调
    /// </summary>
    public static System.Action onUpdateNameCallBack;
    /// <summary>
    /// 版本返回的回调 值是AllVersionMsg
    /// </summary>
    public static System.Action<object> onVersionCallBack;

    public override void OnReceive(int subcode, object value)
    {
        // Subcodes not listed here fall through with no effect.
        switch (subcode)
        {
            case AccountCode.LOGIN_SRES:
                ServerSendLoginResult_msg(value);
                break;
            case AccountCode.UPDATE_NAME_SRES:
                ServerSendUpdateName_msg();
                break;
            case AccountCode.VERSION_SRES:
                ServerSendVersion_msg(value);
                break;
        }
    }

    /// <summary>
    /// 0 登录成功进入加载,其他为失败
    /// </summary>
    private void ServerSendLoginResult_msg(object value)
    {
        // The unboxing cast needs a boxed int; a value of any other type throws
        // InvalidCastException.
        int result = (int)value;
        if (result == 0)
        {
            Debug.Log("登录成功");
            Singleton<UIManagerTools>.Instance.OpenLoading3sPanel();
        }
        else
        {
            GameStartManager.DebugLog("登录失败,请重新输入账号。");
        }
    }

    private void ServerSendUpdateName_msg()
    {
        if (onUpdateNameCallBack != null)
        {
            onUpdateNameCallBack();
        }
    }

    private void ServerSendVersion_msg(object value)
    {
        if (onVersionCallBack != null)
        {
            onVersionCallBack(value);
        }
    }
}
