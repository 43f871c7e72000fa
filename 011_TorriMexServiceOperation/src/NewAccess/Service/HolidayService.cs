/*
 * Reads tunnel holidays, either as whole rows or as just the HOLIDAY_SID values already in use,
 * for choosing a free slot. Columns is shared with selects in other services.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TorriMex.ServiceOperation.NewAccess.Service
{
    public class HolidayService
    {
        /// <summary>
        /// HolidayInfo.fillData读取的列（不含TUNNEL_ID）。
        /// </summary>
        internal const string Columns = "TUNNEL_HOLIDAY.HOLIDAY_ID,TUNNEL_HOLIDAY.holoday_name,TUNNEL_HOLIDAY.HOLIDAY_SID";

        private HolidayService()
        {
        }
        public static readonly HolidayService Instance = new HolidayService();

        public List<HolidayInfo> listAll(HolidayQuery query)
        {
            // select * returns every TUNNEL_HOLIDAY column, which is more than Columns lists.
            return SQLManagement.SendWithReceipt(string.Format("select * from TUNNEL_HOLIDAY {0} order by HOLIDAY_ID", query.getParms())).list<HolidayInfo>();
        }

        /// <summary>
        /// 已占用的设备位置（HOLIDAY_SID）。
        /// </summary>
        public List<int> listIdAll(HolidayQuery query)
        {
            DataTable table = SQLManagement.SendWithReceipt(string.Format("select HOLIDAY_SID from TUNNEL_HOLIDAY {0}", query.getParms()));
            // Returns one int for each row matching the filter; an empty table gives an empty
            // list.
            return table.Rows.Cast<DataRow>().Select(row => row.intValue("HOLIDAY_SID")).ToList();
        }
    }
}
