/*
 * One player's row in a ranking: numeric id, scord and display name.
 */
using System;

namespace Protocol.Dto.UserDto
{
    /// <summary>
    /// 排行榜中的一个玩家
    /// </summary>
    [Serializable]
    public class RankUserDataDto
    {
        public int id;
        public int scord;
        public string name;
    }
}
