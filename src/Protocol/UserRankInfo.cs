/// <summary>
/// 排行榜子操作码 OpCode.USERRANKLIST
/// </summary>
public class UserRankInfo
{
    public const int SENDRANKINGLISTTIME = 0;//排行榜时间戳
    public const int SENDSERVERRANKINGDATAID = 1;//排行榜数据
    /// <summary>
    /// Reply when the sent timestamp is current; the locally cached list stays as it is.
    /// </summary>
    public const int SENDUNNEEDRANKINGDATAID = 2;//不需要更新
}
