/*
 * Logs every chat message with its subcode and value; nothing is shown on screen.
 */
using UnityEngine;

/// <summary>
/// 聊天消息 界面不显示,只记录
/// </summary>
public class ChatHandler : BaseHandler
{
    public override void OnReceive(int subcode, object value)
    {
        Debug.Log("聊天消息:" + subcode + " " + value);
    }
}
