/*
 * Lists holiday date ranges from TUNNEL_HOLIDAY_IDS, each with the tunnel time slot and time group
 * it uses, ordered by start date.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using System.Collections.Generic;

namespace TorriMex.ServiceOperation.NewAccess.Service
{
    public class HolidayItemService
    {
        private HolidayItemService()
        {
        }
        public static readonly HolidayItemService Instance = new HolidayItemService();

        public List<HolidayItemInfo> listAll(HolidayItemQuery query)
        {
            // The left joins keep date ranges that have no tunnel time, or whose time has no
            // group, with those columns null. The inner join to TUNNEL_HOLIDAY lets the filter use
            // holiday columns.
            return SQLManagement.SendWithReceipt(string.Format("select TUNNEL_HOLIDAY_IDS.HOLIDAY_ID_ID,TUNNEL_HOLIDAY_IDS.START_DATE,TUNNEL_HOLIDAY_IDS.END_DATE," +
                "TUNNEL_TIME.TUNNEL_TIME_ID,TUNNEL_TIME.TIME_SID,TIME_GROUP.* from TUNNEL_HOLIDAY_IDS join TUNNEL_HOLIDAY on TUNNEL_HOLIDAY.HOLIDAY_ID=TUNNEL_HOLIDAY_IDS.HOLIDAY_ID " +
                "left join TUNNEL_TIME on TUNNEL_TIME.TUNNEL_TIME_ID=TUNNEL_HOLIDAY_IDS.TUNNEL_Time_ID left join TIME_GROUP on TIME_GROUP.TIME_ID=TUNNEL_TIME.TIME_ID {0} " +
                "order by TUNNEL_HOLIDAY_IDS.START_DATE", query.getParms())).list<HolidayItemInfo>();
        }
    }
}
