/*
 * Serializable holder of two strings, each null until set by the sender.
 */
using System;

namespace Protocol.Dto
{
    /// <summary>
    /// 服务端的版本号和Q群
    /// </summary>
    [Serializable]
    public class AllVersionMsg
    {
        public string version;
        public string qqQun;
    }
}
