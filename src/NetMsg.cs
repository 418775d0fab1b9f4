/*
 * Carries one network message as an operation code that picks a handler, a subcode that picks the
 * action within it, and an untyped value.
 */
using UnityEngine;

/// <summary>
/// 网络消息对象的封装
/// </summary>
public class NetMsg
{
    private int _opCode;//主操作码

    public int opCode
    {
        get { return _opCode; }
        set { _opCode = value; }
    }

    private int _subCode;//子操作码

    public int subCode
    {
        get { return _subCode; }
        set { _subCode = value; }
    }

    private object _value;//数据对象

    public object value
    {
        get { return _value; }
        set { _value = value; }
    }

    public NetMsg()
    {

    }

    public NetMsg(int mOpCode, int mSubCode, object mValue)
    {
        this.opCode = mOpCode;
        this.subCode = mSubCode;
        this.value = mValue;
    }
    /// <summary>
    /// 改变网络对象
    /// </summary>
    /// <param name="mOpCode">新的opCode</param>
    /// <param name="mSubCode">新的subCode</param>
    /// <param name="mValue">新的value</param>
    public void Change(int mOpCode, int mSubCode, object mValue)
    {
        // Overwrites all three fields, so one instance can be reused for a new message instead of
        // allocating another.
        this.opCode = mOpCode;
        this.subCode = mSubCode;
        this.value = mValue;
    }

}
