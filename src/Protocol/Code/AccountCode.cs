namespace Protocol.Code
{
    /// <summary>
    /// 账号子操作码 OpCode.ACCOUNT
    /// </summary>
    public class AccountCode
    {
        /// <summary>
        /// CREQ codes are sent by the client; SRES codes are server replies handled in
        /// AccountHandler.
        /// </summary>
        public const int LOGIN_CREQ = 0;//登录 账号名
        public const int LOGIN_SRES = 1;//登录结果 0成功
        public const int UPDATE_NAME_CREQ = 2;//改名
        public const int UPDATE_NAME_SRES = 3;//改名结果
        public const int HEART_BEAT_CREQ = 4;//心跳
        /// <summary>
        /// Values must match the server; 5 to 18 are not used here.
        /// </summary>
        public const int VERSION_CREQ = 19;//版本请求
        public const int VERSION_SRES = 20;//版本返回 AllVersionMsg
    }
}
