namespace Protocol.Code
{
    /// <summary>
    /// 匹配子操作码 OpCode.MATCHING
    /// </summary>
    public class MatchingCode
    {
        /// <summary>
        /// Values must match the server's matching codes.
        /// </summary>
        public const int MATCHING_BEGIN_C = 0;//开始排位匹配
        public const int MATCHING_STOP_C = 1;//取消匹配
        public const int CREATE_ROOM_C = 2;//开房
        public const int JOIN_ROOM_C = 3;//输入房间号加入
    }
}
