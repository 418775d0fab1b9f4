namespace Protocol.Code
{
    /// <summary>
    /// 聊天子操作码 OpCode.CHAT
    /// </summary>
    public class ChatCode
    {
        /// <summary>
        /// Values must match the server; ChatHandler only logs them.
        /// </summary>
        public const int INTO_CHAT_CREQ = 0;//进入聊天
        public const int INTO_CHAT_SRES = 1;//进入聊天的结果
    }
}
