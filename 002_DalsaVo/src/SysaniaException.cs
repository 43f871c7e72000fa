/*
 * Two exception types that carry only a message and an optional inner exception; the type alone
 * tells handlers whether the error is fatal or recoverable.
 */
using System;

namespace DalsaVo
{
    /// <summary>
    /// 致命错误，程序将退出
    /// </summary>
    public class SysaniaException : Exception
    {
        public SysaniaException(string message) : base(message)
        {
        }

        public SysaniaException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// 可恢复的错误，程序继续运行
    /// </summary>
    public class SysaniaExceptionNotExit : Exception
    {
        public SysaniaExceptionNotExit(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
