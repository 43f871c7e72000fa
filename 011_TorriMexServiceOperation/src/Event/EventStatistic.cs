/*
 * Holds the time lists and the event list for one report and works out counts and averages from
 * them each time they are read. The two counts are the sizes of the time lists. The hourly average
 * divides the first count by searchHourCount using integer division, so 25 events over 24 hours
 * gives 1. usingLastAverage walks eventList in order, pairs start and close events, and averages
 * the paired spans in minutes.
 */
using System;
using System.Collections.Generic;

namespace TorriMex.ServiceOperation.Event
{
    /// <summary>
    /// 操作员开启气柜次数的统计
    /// </summary>
    public class EventStatistic:Report.ReportInfo
    { 
        public EventStatistic()
        {
            inUsingTimeList = new List<DateTime>();
            vacantTimeList =  new List<DateTime>();
            eventList = new List<StatisticEventInfo>();
        }
        public List<StatisticEventInfo> eventList { get; set; }
        public List<DateTime> inUsingTimeList { get; set; }
        public List<DateTime> vacantTimeList { get; set; }

        /// <summary>
        /// 开启气柜事件次数
        /// </summary>
        public long inUsintEventCount { get { return inUsingTimeList.Count; } }
        /// <summary>
        /// 折叠气柜事件次数
        /// </summary>
        public long vacantEventCount { get { return vacantTimeList.Count; } }
        /// <summary>
        /// 查询期间内,每小时开启的平均次数
        /// </summary>
        public int inUsingAverage { get { if (searchHourCount == 0) return 0; return (int)inUsintEventCount / searchHourCount; } }
        /// <summary>
        /// 查询时间间隔总小时数
        /// </summary>
        public int searchHourCount { get; set; }
        /// <summary>
        /// 操作员平均开启气柜时间（单位：分钟）
        /// </summary>
        public double usingLastAverage { get { double lastTotalMin = 0; long closeCount = 0; bool inUing = false; StatisticEventInfo startEvent=null;
            // Events are paired by their order in the list; a close event only counts if its time
            // is after the start event's time.
            foreach(StatisticEventInfo info in eventList){
                // Event 17 opens a span when no span is open.
                if(info.eventID == 17 && !inUing) {
                    inUing = true;
                    startEvent = info;
                }
                else if (inUing) {
                    // Event 112 ends the open span without adding any time.
                    if(info.eventID == 112) {
                        inUing = false;
                        continue;
                    }
                    // A second 17 while a span is open restarts the span from the newer event.
                    if (info.eventID == 17) {
                        inUing = true;
                        startEvent = info;
                        continue;
                    }
                    // Event 16 closes the span only if it comes less than an hour after the start;
                    // with a longer gap it is ignored and the span stays open.
                    if (info.eventID == 16 && startEvent!=null && startEvent.eventTime < info.eventTime) {
                        TimeSpan span = new TimeSpan(info.eventTime.Ticks - startEvent.eventTime.Ticks);
                        if(span.TotalHours < 1) {
                            // Seconds are summed here and turned into minutes at the end: spans of
                            // 300 s and 420 s give 720 / (60 * 2) = 6.00.
                            lastTotalMin += span.TotalSeconds;
                            inUing = false;
                            closeCount++;
                        }
                    }
                }
            }
            // If no span was counted the result is 0, so there is no division by zero.
            if(lastTotalMin != 0 && closeCount != 0) {
                return Math.Round(lastTotalMin / (60 * closeCount),2);
            }
            return 0;
        } }
    }
}
