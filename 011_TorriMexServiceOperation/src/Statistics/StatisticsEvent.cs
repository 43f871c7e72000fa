/*
 * Holds event totals by level for one period. dateTime joins startTime and endTime as "start-end".
 * Nothing here calculates the counts or checks that the level counts add up to EventCount.
 */
using TorriMex.ServiceOperation.Event;


namespace TorriMex.ServiceOperation.Statistics
{
    /// <summary>
    ///事件统计信息
    /// </summary>
    public class StatisticsEvent
    {
        /// <summary>
        ///事件总数量
        /// </summary>
        public int EventCount { get; set; }
        /// <summary>
        ///一般事件数量
        /// </summary>
        public int GeneralEventCount { get; set; }
        /// <summary>
        ///重要事件数量
        /// </summary>
        public int ImportantEventCount { get; set; }
        /// <summary>
        ///报警事件数量
        /// </summary>
        public int EmergencyEventCount { get; set; }
        public string startTime { get; set; }
        public string endTime { get; set; }

        public string dateTime
        {
            get { return string.Format("{0}-{1}", startTime, endTime); }
        }
       
    }
}
