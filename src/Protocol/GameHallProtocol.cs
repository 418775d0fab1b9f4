/// <summary>
/// 大厅子操作码 OpCode.GAMEHALL
/// </summary>
public class GameHallProtocol
{
    public const int GETUSERCENTERDATA = 0;//用户数据更新
    public const int RETRUNLOGINDATA = 1;//登录返回的用户数据
    public const int GETBOXGOLD = 2;//开宝箱得到的金币
    public const int GETBOXCALLBACK = 3;//获得宝箱
}
