/*
 * Lists tunnel combos with their tunnel, their device and an optional schedule and holiday,
 * ordered by COMBO_ID.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using System.Collections.Generic;

namespace TorriMex.ServiceOperation.NewAccess.Service
{
    public class ComboService
    {
        private ComboService()
        {
        }
        public static readonly ComboService Instance = new ComboService();

        public List<ComboInfo> list(ComboQuery query)
        {
            // Schedule and holiday are left joins, so a combo with no TUNNEL_SCHEDULE_ID or
            // TUNNEL_HOLIDAY_ID still comes back with those columns null. The tunnel and device
            // joins are inner joins, so a combo whose tunnel or device row is missing is dropped.
            // The filter text goes just before the order by clause.
            return SQLManagement.SendWithReceipt(string.Format("select TUNNEL_COMBO.*,ACCESS_TUNNEL.TUNNEL_INDEX,ACCESS_TUNNEL.LOCK_TYPE,ACCESS_TUNNEL.ON_LINE,device.*,{0},{1} " +
                "from TUNNEL_COMBO join ACCESS_TUNNEL on ACCESS_TUNNEL.TUNNEL_ID=TUNNEL_COMBO.TUNNEL_ID join device on device.di=ACCESS_TUNNEL.di " +
                "left join TUNNEL_SCHEDULE on TUNNEL_SCHEDULE.SCHEDULE_ID=TUNNEL_COMBO.TUNNEL_SCHEDULE_ID left join TUNNEL_HOLIDAY on TUNNEL_HOLIDAY.HOLIDAY_ID=TUNNEL_COMBO.TUNNEL_HOLIDAY_ID {2} " +
                "order by TUNNEL_COMBO.COMBO_ID", ScheduleService.Columns, HolidayService.Columns, query.getParms())).list<ComboInfo>();
        }
    }
}
