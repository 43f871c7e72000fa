/*
 * Pairs an event ID with the time it happened; the constructor sets both, and both can be changed
 * afterwards.
 */
using DalsaVo;
using System;

namespace TorriMex.ServiceOperation.Event
{
    public class StatisticEventInfo
    {

        public StatisticEventInfo(int eventID, DateTime eventTime)
        {
            this.eventID = eventID;
            this.eventTime = eventTime;
        }
        public int eventID { get; set; }
        public DateTime eventTime { get; set; }
    }
}
