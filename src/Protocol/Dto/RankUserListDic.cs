/*
 * Holds ranking rows in order; the list starts empty, so a new instance needs no null check.
 */
using System;
using System.Collections.Generic;
using Protocol.Dto.UserDto;

namespace Protocol.Dto.RankingListDto
{
    /// <summary>
    /// 服务端的排行榜 按积分排好
    /// </summary>
    [Serializable]
    public class RankUserListDic
    {
        public List<RankUserDataDto> rankingUserDatas = new List<RankUserDataDto>();
    }
}
