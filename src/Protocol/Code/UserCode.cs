namespace Protocol.Code
{
    /// <summary>
    /// 用户请求子操作码 OpCode.USER
    /// </summary>
    public class UserCode
    {
        public const int INTO_GO_LD_CREQ = 0;//排行榜 带本地时间戳
        /// <summary>
        /// Sent only after AdManager reports the reward video as watched.
        /// </summary>
        public const int GET_BOX_CREQ = 1;//看视频获得宝箱
        public const int OPEN_BOX_CREQ = 2;//开宝箱
    }
}
