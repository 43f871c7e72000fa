using System;

namespace TorriMex.Basic
{
    /// <summary>
    /// 避免因多态引起的构造函数参数匹配错误
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public class SysaniaFormAttribute : Attribute
    {
        /// <summary>
        /// 句柄
        /// frmmain使用,不需要外部处理
        /// </summary>
        public IntPtr handle { get; set; }

        /// <summary>
        /// 命令名字
        /// </summary>
        public string name { get; set; }
    }
}
