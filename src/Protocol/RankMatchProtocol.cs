/// <summary>
/// 匹配结果子操作码 OpCode.RANKMATCH
/// </summary>
public class RankMatchProtocol
{
    public const int MatchRightUser = 0;//匹配到玩家
    public const int SENDROOMKEYBACKBID = 1;//房间号
    public const int KFMATCHINGID = 2;//开房的人匹配到玩家
    public const int ROOMKEYERRORID = 3;//房间号错误
}
