namespace Protocol.Code
{
    /// <summary>
    /// 五子棋对战子操作码 OpCode.FIFTH
    /// </summary>
    public class FifthCode
    {
        /// <summary>
        /// Values must match the server; changing one breaks that message in both programs.
        /// </summary>
        public const int GAME_INTO_C = 0;//进入对战
        public const int CHESS_C = 1;//落子
        public const int WIN_C = 2;//胜负 胜方棋子颜色
        public const int CHAT_C = 3;
        public const int HUI_QI_C = 4;//请求悔棋
        public const int HUI_QI_CBACK_C = 5;//悔棋回复 1同意
        public const int HE_QI_C = 6;//请求和棋
        public const int FIGHT_HE_QI_C = 7;//和棋回复 1同意
        public const int FIGHT_QUIT_C = 8;//认输
        public const int INTO_HOME_C = 9;//回到大厅
        public const int NULL_CHESS_C = 10;//超时
    }
}
