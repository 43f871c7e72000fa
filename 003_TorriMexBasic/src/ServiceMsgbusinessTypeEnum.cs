/*
 * Declares an enumeration whose single member carries the explicit value 10.
 */
using System.Collections.Concurrent;

namespace TorriMex.Basic
{
    public enum ServiceMsgbusinessTypeEnum
    {
        /// <summary>
        /// 服务端发送的总状态
        /// </summary>
        DevServionInfo = 10,
    }
}
