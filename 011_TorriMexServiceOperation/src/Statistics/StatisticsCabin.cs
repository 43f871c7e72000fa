using TorriMex.ServiceOperation.Device;

namespace TorriMex.ServiceOperation.Statistics
{
    /// <summary>
    ///气柜统计信息
    /// </summary>
    public class StatisticsCabin
    {
        /// <summary>
        /// 气柜总数量
        /// </summary>
        public int Total { get; set; }
        /// <summary>
        /// 气柜在线数量
        /// </summary>
        public int Online { get; set; }
        /// <summary>
        /// 气柜离线数量
        /// </summary>
        public int OffLine
        {
            // Derived on every read, so it follows whatever Total and Online hold. For example, 10
            // total and 7 online gives 3.
            get { return Total - Online; }
        }

    }
}
