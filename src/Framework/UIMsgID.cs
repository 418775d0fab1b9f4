/// <summary>
/// 发送给窗口的消息类型
/// </summary>
public enum UIMsgID
{
    None,
}
