/// <summary>
/// 本地设置数据 保存在持久化路径的json
/// </summary>
public class AllMsgData
{
    /// <summary>
    /// Read from persistentDataPath, so the packaged copy only applies when no file exists there
    /// yet.
    /// </summary>
    public string ServerIP;//服务器地址 为空时用内置地址
    public int ServerPort;//服务器端口 为0时用内置端口
    public string HotFixUrl;//热更服务器信息地址 为空时不热更
    public string DataMsg;//排行榜时间戳
    public int BgValue;//背景音量 0..100
    public int FbxValue;//特效音量 0..100
    public int BtnValue;//按钮音量 0..100
    public int FirstLogin;//0 第一次登录
}
