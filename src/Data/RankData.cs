/*
 * Shapes of the cached leaderboard: a list of entries, each with id, name and score.
 */
using System.Collections.Generic;

/// <summary>
/// 本地缓存的排行榜
/// </summary>
public class RankDataDic
{
    public List<RankData> rankingUserDatas = new List<RankData>();
}

public class RankData
{
    public int id;
    public int scord;//排位积分
    public string name;
}
