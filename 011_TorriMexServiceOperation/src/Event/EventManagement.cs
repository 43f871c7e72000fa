/*
 * Builds Event objects from query results. Full rows go through Event.fillData. A named event
 * table is read with a join to the ed description table and fills only the event part, di and the
 * time. Event times are stored as a number that is turned into hex text before conversion.
 */
using DalsaVo;
using TorriMex.ServiceOperation.Device;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TorriMex.Basic;
using TorriMex.ServiceOperation.DeviceStatus;
using DalsaVo.Serializ;

namespace TorriMex.ServiceOperation.Event
{
    public class EventManagement
    {

        public List<Event> getAllEvent(DataTable data)
        {
            List<Event> eventList = new List<Event>();
            dataTableFillEvent(eventList, data);
            return eventList;
        }
        public void getAllEvent(List<Event> list, string tablename)
        {
            // The caller's list is cleared first, then refilled newest first because rows are
            // ordered by vi descending.
            list.Clear();
            DataTable table = SQLManagement.SendWithReceipt(
               String.Format("SELECT vi, ed.et,ed.ee, DI,ETM,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,ED,EK from {0} join ed on {0}.et=ed.et   order by vi desc", tablename),30000);
            foreach (DataRow row in table.Rows)
            {
                Event e = new Event(long.Parse(row["vi"].ToString()));
                e.di = int.Parse(row["di"].ToString());
                // The query has no confirm or status columns, so Event.fillData is not used here,
                // and sr and the other codes stay -1.
                e.sysaniaEvent.fillData(row);                
                e.eventTime = fillEventTime(row);
                list.Add(e);
            }
        }
        public DateTime fillEventTime(DataRow row)
        {
            try
            {
                // The number is written as uppercase hex, so 255 becomes "FF", before
                // longToDateTime parses it; any failure gives DateTime.MinValue.
                Int64 val = Int64.Parse(row["etm"].ToString());
                return CommonHandler.longToDateTime(val.ToString("X"));
            }
            catch
            {
                return DateTime.MinValue;

            }

        }
        private void dataTableFillEvent(IList<Event> eventList, DataTable data)
        {

            foreach (System.Data.DataRow row in data.Rows)
            {
                Event e = getEventFromRow(row);
                eventList.Add(e);
            }

        }
        public Event getEventFromRow(DataRow row)
        {
            Event e = new Event(long.Parse(row["vi"].ToString()));
            e.fillData(row);
            e.eventTime = fillEventTime(row);
            return e;
        }
        /// <summary>
        /// Deletes every row of confirmEvent and returns the send result.
        /// </summary>
        public bool confirmALLEvent()
        {
            return SQLManagement.SendWithNoReceipt(String.Format("delete from confirmEvent"), 30000);
        }

    }
}
