/// <summary>
/// 主操作码 NetMsgCenter按它选择处理器
/// </summary>
public class OpCode
{
    /// <summary>
    /// These values are wire identifiers, so keep them unique and in step with the server.
    /// </summary>
    public const int ACCOUNT = 0;//账号 版本
    public const int GAMEHALL = 1;//大厅 用户数据 宝箱
    public const int GAMEROOM = 2;
    public const int RANKMATCH = 3;//匹配结果
    public const int FIGHT = 4;//战斗 服务端发送
    public const int CHAT = 5;
    public const int USERRANKLIST = 6;//排行榜
    public const int MATCHING = 7;//匹配 客户端发送
    public const int USER = 8;//用户请求 排行榜 宝箱
    public const int FIFTH = 9;//五子棋对战 客户端发送
}
