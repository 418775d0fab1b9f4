using System;

namespace Protocol.Dto.AccountDto
{
    /// <summary>
    /// 用户数据
    /// </summary>
    [Serializable]
    public class UserDataDto
    {
        public int id;
        public string userName;
        public int userGamePH;//显示的编号
        public int goldOne;//金币 满一亿进一个goldTwo
        public int goldTwo;
        /// <summary>
        /// GoldVideoWindow refuses to open the box window when this is zero or less.
        /// </summary>
        public int coinkey;//宝箱数量
        public int dwScore;//排位积分
    }
}
