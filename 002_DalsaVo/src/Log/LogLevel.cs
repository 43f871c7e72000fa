using System;
using System.ComponentModel;

namespace DalsaVo.Log
{
    /// <summary>
    /// Values rise with severity from Trace at 0 to Exception at 6, so comparisons such as level
    /// &gt;= Warning depend on this order. Each Description gives the display text for its level.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Trace (most detailed messages).
        /// </summary>
        [Description("追踪")]
        Trace = 0,

        /// <summary>
        /// Debug messages.
        /// </summary>
        [Description("调试")]
        Debug = 1,

        /// <summary>
        /// Informational messages.
        /// </summary>
        [Description("信息")]
        Info = 2,

        /// <summary>
        /// Warning messages.
        /// </summary>
        [Description("警告")]
        Warning = 3,

        /// <summary>
        /// Error messages.
        /// </summary>
        [Description("错误")]
        Error = 4,

        /// <summary>
        /// Fatal error messages.
        /// </summary>
        [Description("致命错误")]
        Fatal = 5,

        /// <summary>
        /// Exception message.
        /// </summary>
        [Description("异常")]
        Exception = 6
    }
}
