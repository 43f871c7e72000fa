/*
 * Builds event and cabin statistics from per-day event collections that are loaded on demand and
 * cached in evntDia under an integer yyyyMMdd key. getEvent(DateTime) is the only way into that
 * cache. Every multi-day query goes through getEvent(count), which returns days oldest first and
 * ends with today; the frequency, time-bucket and window summaries are all built from that list.
 * Today's collection is rebuilt on every request and its key is kept in partialDays, so once that
 * day has passed it is reloaded one more time before being served from the cache. Device names and
 * cabin counts come from the DeviceManagement held in doDevice.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using TorriMex.ServiceOperation.Region;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Device;
using TorriMex.Basic;


namespace TorriMex.ServiceOperation.Statistics
{
    /// <summary>
    /// 一个柜区对应的气柜
    /// </summary>
    public class RegionWithDevice
    {
        public ControllerRegion region { get; set; }
        public List<DeviceBasic> devList { get; set; }
    }
    public class StatisticsManagement
    {
        /// <summary>
        /// Supplies device names for the frequency list and the cabin list for getCabinStatistics.
        /// </summary>
        private DeviceManagement doDevice = new DeviceManagement();
        
        /// <summary>
        /// 柜区集合信息
        /// </summary>
        public StatisticsRegionCollection regionList { get; private set; }

        /// <summary>
        /// key:日期包含数
        /// 
        /// </summary>
        public Dictionary<int, StatisticsEventCollection> evntDia { get; private set; }

        /// <summary>
        /// 在当天缓存、可能未包含当天全部事件的日期
        /// </summary>
        private HashSet<int> partialDays = new HashSet<int>();

        /// <summary>
        /// The constructor is private, so this is the only instance, and every caller shares its
        /// evntDia and partialDays caches.
        /// </summary>
        public static readonly StatisticsManagement Instance = new StatisticsManagement();
        private StatisticsManagement()
        {
            regionList = new StatisticsRegionCollection();
            evntDia = new Dictionary<int, StatisticsEventCollection>();
            
        }

        /// <summary>
        /// Builds "H" followed by the zero-padded four-digit year, two-digit month and two-digit
        /// day, and returns the same eight digits as an int in date. Keys therefore sort in
        /// calendar order; for example, month 3 and day 5 contribute "0305" to both values.
        /// </summary>
        private string tablename(DateTime InqueryData,out int date)
        {
            string tablename = string.Format("H{0}{1}{2}",InqueryData.Year.ToString().PadLeft(4,'0'), InqueryData.Month.ToString().PadLeft(2, '0'), InqueryData.Day.ToString().PadLeft(2, '0'));
            // Removing "H" leaves only the eight digits, so int.Parse always sees a yyyyMMdd
            // number.
            date = int.Parse(tablename.Replace("H", "").Trim());
            return tablename;
        }

        /// <summary>
        /// 获取最近7天的事件统计
        /// </summary>
        /// <returns></returns>

        public List<StatisticsEventCollection> getWeeklyEvent()
        {
            // Seven days ending today, oldest first.
            return getEvent(7);
        }

        #region 统计图函数
        /// <summary>
        /// 按操作次数排序
        /// </summary>
        /// <param name="total"></param>
        /// <param name="groups"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        private List<StatisticsController> getFrequencyList(int total, IEnumerable<IGrouping<int, Event.Event>> groups, int top)
        {
            // Groups are ranked largest first. OrderByDescending is stable, so groups with equal
            // counts keep GroupBy's order, which is first appearance in the oldest-first event
            // list.
            IEnumerable<IGrouping<int, Event.Event>> list = groups.OrderByDescending(evtCollection => evtCollection.Count()).Take(top);
                      List<StatisticsController> result = new List<StatisticsController>();
            int topCount = 0;
            foreach (IGrouping<int, Event.Event> eventGroup in list)
            {
                StatisticsController resultEvent = new StatisticsController();
                resultEvent.di = eventGroup.Key;
                resultEvent.Count = eventGroup.Count();
                topCount += resultEvent.Count;
                // The display name is looked up by the group key, the device di.
                resultEvent.name = doDevice.getDeviceNameByDi(eventGroup.Key);
                result.Add(resultEvent);
            }

            // Whatever the top groups did not cover goes into one "其它" entry; for example, total
            // 20 with top counts 8, 5 and 3 gives 4. Nothing is added when the top groups cover
            // everything, including when there are fewer groups than top.
            int otherCount = total - topCount;
            if (otherCount > 0)
            {
                StatisticsController resultEvent = new StatisticsController();
                resultEvent.Count = otherCount;
                resultEvent.name= "其它";
                result.Add(resultEvent);
            }
            return result;
        }

        /// <summary>
        /// 最近N天内各气柜开启次数的统计
        /// </summary>
        /// <param name="count"> 查询的天数 </param>
        /// <param name="totalUsing"> 开启总次数 </param>
        /// <param name="top"> 单独列出的气柜数 </param>
        /// <returns></returns>
        public List<StatisticsController> getUsingFrequencyList(int count, out int totalUsing, int top = 5)
        {
            List<Event.Event> eventList = getEventList(count);
            // Only events whose sysaniaEvent.eventID is 17 are counted, across every day in the
            // window.
            IEnumerable<Event.Event> usingList = eventList.Where(evt => evt.sysaniaEvent.eventID == 17);
            totalUsing = usingList.Count();
            IEnumerable<IGrouping<int, Event.Event>> groups = usingList.GroupBy(evtcol => evtcol.di);
            // The total passed in equals totalUsing, so the remainder entry is computed against
            // the same filtered count.
            return getFrequencyList(usingList.Count(), groups, top);
        }

        string getName(int time)
        {
            // Labels an hour bucket with its start and the following hour, zero-padded: 9 gives
            // "09:00-10:00" and 23 gives "23:00-24:00".
            return string.Format("{0}:00-{1}:00", time.ToString().PadLeft(2, '0'), (time + 1).ToString().PadLeft(2, '0'));
        }

        /// <summary>
        /// 最近N天内各时段开启次数的统计
        /// </summary>
        /// <param name="count"> 查询的天数 </param>
        /// <param name="totalUsing"> 开启总次数 </param>
        /// <param name="top"> 单独列出的时段数 </param>
        /// <returns></returns>
        public List<StatisticsController> getUsingTimebucketList(int count, out int totalUsing, int top = 5)
        {
            List<Event.Event> eventList = getEventList(count);
            IEnumerable<Event.Event> usingList = eventList.Where(evt => evt.sysaniaEvent.eventID == 17);
            totalUsing = usingList.Count();
            // Buckets by hour of day (0 to 23), so the same hour on different days falls into one
            // bucket.
            IEnumerable<IGrouping<int, Event.Event>> groups = usingList.GroupBy(evt => evt.eventTime.TimeOfDay.Hours);
            // Uses the same ranking and remainder logic as getFrequencyList, but the entries carry
            // an hour label instead of a device di.
            IEnumerable<IGrouping<int, Event.Event>> list = groups.OrderByDescending(evtCollection => evtCollection.Count()).Take(top);
            List<StatisticsController> result = new List<StatisticsController>();
            int topCount = 0;
            foreach (IGrouping<int, Event.Event> hourGroup in list)
            {
                StatisticsController resultEvent = new StatisticsController();
                resultEvent.Count = hourGroup.Count();
                topCount += resultEvent.Count;
                resultEvent.name = getName(hourGroup.Key);
                result.Add(resultEvent);
            }

            int otherCount = usingList.Count() - topCount;
            if (otherCount > 0)
            {
                StatisticsController resultEvent = new StatisticsController();
                resultEvent.Count = otherCount;
                resultEvent.name = "其它时段";
                result.Add(resultEvent);
            }
            return result;
        }
        #endregion


        /// <summary>
        /// 气柜统计
        /// </summary>
        /// <returns></returns>
        public StatisticsCabin getCabinStatistics()
        {
            StatisticsCabin result = new StatisticsCabin();

            List<CabinDevice> devList = new List<CabinDevice>();
            doDevice.getAllCabinDevice(devList);
            result.Total = devList.Count; //总数量统计
            // Online counts only cabins whose IsOnline is true, while Total counts every cabin
            // returned by getAllCabinDevice.
            result.Online = devList.Where(cabin => cabin.IsOnline == true).Count(); //在线数量统计
            return result;
        }
        /// <summary>
        /// 获取N个最近天数内的事件列表
        /// </summary>
        /// <param name="count"> 查询的天数 </param>
        /// <returns> 事件列表 </returns>
        public List<Event.Event> getEventList(int count)
        {
            List<Event.Event> eventList = new List<Event.Event>();
            // Days are appended oldest first, and each day keeps its evtList order.
            foreach (StatisticsEventCollection eventCollection in getEvent(count))
            {
                eventList.AddRange(eventCollection.evtList);
            }
            return eventList;
        }
        /// <summary>
        /// 获取最近N天每天的事件统计
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public List<StatisticsEventCollection> getEvent(int count)
        {
            List<StatisticsEventCollection> result = new List<StatisticsEventCollection>();
            // i counts down from count-1 to 0, so index 0 is the oldest day and the last entry is
            // today; a count of zero or less gives an empty list.
            for (int i = count - 1; i >= 0; i--)
            {
                // Each day goes through the cache, so only today and days cached while they were
                // still today are reloaded.
                result.Add(getEvent(DateTime.Now.AddDays(-i)));

            }
            return result;
        }
        /// <summary>
        /// 给定天数窗口内的的统计，开始天数，结束天数，应该开闭区间
        /// </summary>
        /// <param name="list"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public StatisticsEvent getStatisticsEvent(List<StatisticsEventCollection> list, int start, int end)
        {
            StatisticsEvent all = new StatisticsEvent();
           
          // Sums the half-open range from start to end-1. Callers must keep 0 <= start < end <=
          // list.Count, or the indexing here and below throws.
          for (int i=start;i<end;i++)//泛型里面不要用Count
          {
              all.EventCount += list[i].EventCount;
              all.GeneralEventCount += list[i].GeneralEventCount;
              // Each day's ImportEventCount feeds the window's ImportantEventCount.
              all.ImportantEventCount += list[i].ImportEventCount;
              all.EmergencyEventCount += list[i].EmergencyEventCount;
              
          }
          // The window is labelled with its first day and its last included day, end-1.
          all.startTime =list[start].date.ToShortDateString();
          all.endTime = list[end-1].date.ToShortDateString();
          return all;
        }
        /// <summary>
        /// 30天内整理成7天窗口
        /// </summary>
        /// <returns></returns>
        public List<StatisticsEvent> getMonthEvent()
        {
            List<StatisticsEventCollection> list = getEvent(30);
            List<StatisticsEvent> result = new List<StatisticsEvent>();
            // Windows of 7, 7, 7 and 9 days over the 30-day list, oldest first, so the last window
            // runs up to and including today.
            result.Add(getStatisticsEvent(list, 0, 7));
            result.Add(getStatisticsEvent(list, 7, 14));
            result.Add(getStatisticsEvent(list, 14, 21));
            result.Add(getStatisticsEvent(list, 21, 30));
            return result;
        }
        /// <summary>
        /// 90天内整理成30天窗口
        /// </summary>
        /// <returns></returns>
        public List<StatisticsEvent> getSeasonEvent()
        {
            List<StatisticsEventCollection> list = getEvent(90);
            List<StatisticsEvent> result = new List<StatisticsEvent>();
            // Three 30-day windows, oldest first, with the last one ending today.
            result.Add(getStatisticsEvent(list, 0, 30));
            result.Add(getStatisticsEvent(list, 30, 60));
            result.Add(getStatisticsEvent(list, 60, 90));
            return result;
        }
        /// <summary>
        /// 获取某天的事件统计结果
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public StatisticsEventCollection getEvent(DateTime date)
        {
            StatisticsEventCollection result = null;
            int indexDate = 0;
            string dbName = tablename(date, out indexDate);
            // TryGetValue leaves result null when the day has not been cached yet.
            evntDia.TryGetValue(indexDate, out result);
            if (result == null)
            {
                // On the first request for a day the collection is loaded with load(false) and
                // cached. If that day is today, it is also marked partial, because more events can
                // still arrive.
                result = new StatisticsEventCollection(dbName, date);
                result.load(false);
                evntDia.Add(indexDate, result);
                if (DateTime.Now.Date == date.Date)
                    partialDays.Add(indexDate);
            }
            else
            {
                 if (DateTime.Now.Date == date.Date)
                 {
                     // A cached entry for today is never reused: each request loads a fresh
                     // collection with load(true) and replaces the cached one.
                     result = new StatisticsEventCollection(dbName, date);
                     result.load(true);
                     evntDia[indexDate] = result;
                     partialDays.Add(indexDate);
                 }
                 else if (partialDays.Remove(indexDate))
                 {
                     result = new StatisticsEventCollection(dbName, date);
                     result.load(false);
                     evntDia[indexDate] = result;
                 }
            }
            // Never null here, because every branch either found a cached entry or created one.
            return result;
        }
    }
}
