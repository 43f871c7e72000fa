/*
 * Loads every event from one table through EventManagement and counts the events by level. The
 * constructor only stores the table name and the date. The list stays empty and the counts stay
 * zero until load() from the base class calls loadAll. A reload gets the list again and
 * recalculates all four counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.ServiceOperation.Statistics
{
    /// <summary>
    /// 某天的事件统计数据
    /// </summary>
    public class StatisticsEventCollection : StatisticsCollectionBase
    {
        string tableName;

        EventManagement doevent = new EventManagement();

        public StatisticsEventCollection(string tableName, DateTime date)
        {
            this.tableName = tableName;
            evtList = new List<Event.Event>();
            this.date = date;
        }

        public DateTime date { get; private set; }
        public List<Event.Event> evtList { get; private set; }

        protected override void loadAll()
        {
            // The list is cleared so that each load starts empty before getAllEvent fills it.
            evtList.Clear();
            doevent.getAllEvent(evtList, tableName);
            EventCount = evtList.Count;
            ImportEventCount = evtList.Where(s => s.sysaniaEvent.eventLevel == EventLevel.ImportantEvent).Count();
            EmergencyEventCount = evtList.Where(s => s.sysaniaEvent.eventLevel == EventLevel.EmergencyEvent).Count();
            // General events are the ones that are neither important nor emergency: 10 events with
            // 3 important and 2 emergency give 5 general.
            GeneralEventCount = EventCount - ImportEventCount - EmergencyEventCount;
        }

        /// <summary>
        /// 事件数量
        /// </summary>
        public int EventCount { get; private set; }
        /// <summary>
        /// 一般事件数量
        /// </summary>
        public int GeneralEventCount { get; private set; }
        /// <summary>
        /// 重要事件数量
        /// </summary>
        public int ImportEventCount { get; private set; }
        /// <summary>
        /// 报警事件数量
        /// </summary>
        public int EmergencyEventCount { get; private set; }
    }

}
