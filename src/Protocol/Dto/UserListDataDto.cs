/*
 * Both players' data in one list; WQZData stores it whole for the match.
 */
using System;
using System.Collections.Generic;

namespace Protocol.Dto.AccountDto
{
    /// <summary>
    /// 对战双方的数据
    /// </summary>
    [Serializable]
    public class UserListDataDto
    {
        public List<UserDataDto> userDataDtos = new List<UserDataDto>();
    }
}
