/*
 * Per-player settlement: a winner flag, rank score and gold, all zero in a new instance.
 */
using System;

namespace Protocol.Dto.RankDto
{
    /// <summary>
    /// 结算 winUserID为1表示收到的客户端获胜
    /// </summary>
    [Serializable]
    public class WinChessDto
    {
        public int winUserID;
        public int rankScord;
        public int winGold;
    }
}
