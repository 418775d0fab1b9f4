/// <summary>
/// 战斗子操作码 OpCode.FIGHT
/// </summary>
public class FightProtocol
{
    /// <summary>
    /// Sub-codes under OpCode.FIGHT; a value changed here must change on the server too.
    /// </summary>
    public const int FIGHTSTART_SCMD = 0;//战斗开始 双方数据
    public const int WHOISBLACK_SCMD = 1;//黑棋的ID
    public const int SEVERUSERFIRSTID = 2;//自己的ID
    public const int CHESSMSGID = 3;//对手落子
    public const int ONEPLAYERLOSEGAMEID = 4;//游戏结算
    public const int ONEPLAYERQUITONLINE = 5;//对手认输
    public const int PLAYER1REQUEST = 6;//对手请求和棋
    public const int PLAYER2RESPONSE_NOGAME = 7;//对手拒绝和棋
    public const int SENDONENULLCHESSID = 8;//超时随机落子
    public const int SENDHUIQIREQUESTID = 9;//对手请求悔棋
    public const int HUIQIRESULTID = 10;//悔棋结果
    public const int SENDJINHUITID = 11;//是否黑棋禁手
    public const int SENDDUISHOUCHATID = 12;//对手聊天
    /// <summary>
    /// Each of these expects a CHAECKENEMYID reply from the client.
    /// </summary>
    public const int TOPREVENTPLAYOFFLINEID = 13;//掉线检测
    public const int CHAECKENEMYID = 14;//掉线检测回执 客户端发送
}
