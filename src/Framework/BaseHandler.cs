/// <summary>
/// 业务处理器基类 每个主操作码一个
/// </summary>
public abstract class BaseHandler
{
    public abstract void OnReceive(int subcode, object value);
}
