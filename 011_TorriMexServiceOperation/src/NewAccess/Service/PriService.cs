/*
 * Reads access rights from TUNNEL_PRI with their employee, tunnel, device, schedule and holiday,
 * filtered by the query text and ordered by PRI_ID. It also checks and sets employee card numbers.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using System.Collections.Generic;
using System.Data;

namespace TorriMex.ServiceOperation.NewAccess.Service
{
    public class PriService
    {
        private PriService()
        {
        }
        public static readonly PriService Instance = new PriService();

        public List<PriInfo> list(PriQuery query)
        {
            // Inner joins drop rights whose employee, tunnel or device row is missing. Schedule
            // and holiday are left joins and come back null when unset. The column lists come from
            // the Employee, ScheduleService and HolidayService constants, which set what each row
            // carries.
            return SQLManagement.SendWithReceipt(string.Format("select TUNNEL_PRI.PRI_ID,TUNNEL_PRI.TUNNEL_ID,TUNNEL_PRI.ISCOMBO,TUNNEL_PRI.VERIFY_TYPE,TUNNEL_PRI.UNLOCK_TYPE,TUNNEL_PRI.PWD," +
                "TUNNEL_PRI.ADMIN_NUMBER,TUNNEL_PRI.EXPIRATION_DATE,TUNNEL_PRI.TUNNEL_SCHEDULE_ID,TUNNEL_PRI.TUNNEL_HOLIDAY_ID,TUNNEL_PRI.CREATE_TIME,TUNNEL_PRI.UPDATE_TIME,{0}," +
                "ACCESS_TUNNEL.TUNNEL_INDEX,ACCESS_TUNNEL.LOCK_TYPE,ACCESS_TUNNEL.ON_LINE,device.*,{1},{2} " +
                "from TUNNEL_PRI join employee on employee.wi=TUNNEL_PRI.wi join ACCESS_TUNNEL on ACCESS_TUNNEL.TUNNEL_ID=TUNNEL_PRI.TUNNEL_ID join device on device.di=ACCESS_TUNNEL.di " +
                "left join TUNNEL_SCHEDULE on TUNNEL_SCHEDULE.SCHEDULE_ID=TUNNEL_PRI.TUNNEL_SCHEDULE_ID left join TUNNEL_HOLIDAY on TUNNEL_HOLIDAY.HOLIDAY_ID=TUNNEL_PRI.TUNNEL_HOLIDAY_ID {3} " +
                "order by TUNNEL_PRI.PRI_ID", Employee.Columns, ScheduleService.Columns, HolidayService.Columns, query.getParms())).list<PriInfo>();
        }

        /// <summary>
        /// 卡号是否已分配给某人。
        /// </summary>
        public bool cardExist(uint cardNo)
        {
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("CARD_NO", cardNo.ToString());
            DataTable table = SQLManagement.SendWithReceipt("select count(*) from employee where CARD_NO=:CARD_NO", parms);
            // A null or empty result counts as not existing. Otherwise the first cell of count(*)
            // is parsed, and any count above 0 gives true.
            return table != null && table.Rows.Count > 0 && int.Parse(table.Rows[0][0].ToString()) > 0;
        }

        public bool updateCardNo(int wi, uint cardNo)
        {
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("CARD_NO", cardNo.ToString());
            parms.Add("WI", wi.ToString());
            // Returns the result of SendWithNoReceipt. No uniqueness check is made here; cardExist
            // is a separate call.
            return SQLManagement.SendWithNoReceipt("update employee set CARD_NO=:CARD_NO where WI=:WI", parms);
        }
    }
}
