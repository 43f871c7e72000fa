/*
 * Reads tunnel schedules and attaches, for each of the seven days, the time group behind that
 * day's TUNNEL_TIME_ID. Time slots are loaded through DeviceTimeGroupService once per tunnel and
 * reused for every schedule on that tunnel. listIdAll returns the SCHEDULE_SID values already in
 * use.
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
    public class ScheduleService
    {
        /// <summary>
        /// ScheduleInfo.fillData读取的列（不含TUNNEL_ID）。
        /// </summary>
        internal const string Columns = "TUNNEL_SCHEDULE.SCHEDULE_ID,TUNNEL_SCHEDULE.SCHEDULE_name,TUNNEL_SCHEDULE.SCHEDULE_SID,TUNNEL_SCHEDULE.TUNNEL_Time_ID1,TUNNEL_SCHEDULE.TUNNEL_Time_ID2," +
            "TUNNEL_SCHEDULE.TUNNEL_Time_ID3,TUNNEL_SCHEDULE.TUNNEL_Time_ID4,TUNNEL_SCHEDULE.TUNNEL_Time_ID5,TUNNEL_SCHEDULE.TUNNEL_Time_ID6,TUNNEL_SCHEDULE.TUNNEL_Time_ID7";

        private ScheduleService()
        {
        }
        public static readonly ScheduleService Instance = new ScheduleService();

        /// <summary>
        /// 排班及其每天的时段（t1..t7为通道时段TUNNEL_TIME_ID）。
        /// </summary>
        public List<ScheduleInfo> listAll(ScheduleQuery query)
        {
            List<ScheduleInfo> list = SQLManagement.SendWithReceipt(string.Format("select * from TUNNEL_SCHEDULE {0} order by SCHEDULE_ID", query.getParms())).list<ScheduleInfo>();
            // Cache mapping each tunnel id to its dictionary of TUNNEL_TIME_ID to time group.
            Dictionary<int, Dictionary<int, NewTimeGroup>> tunnels = new Dictionary<int, Dictionary<int, NewTimeGroup>>();
            foreach (ScheduleInfo item in list)
            {
                Dictionary<int, NewTimeGroup> groups;
                if (!tunnels.TryGetValue(item.tunnelId, out groups))
                {
                    // Keyed by g.id, the TUNNEL_TIME_ID; two schedules on the same tunnel cost
                    // only one query.
                    groups = DeviceTimeGroupService.Instance.listByTunnelId(item.tunnelId).ToDictionary(g => g.id, g => g.timeGroup);
                    tunnels.Add(item.tunnelId, groups);
                }
                // A day id that is not among this tunnel's slots yields null instead of an
                // exception.
                item.timeGroup1 = find(groups, item.t1);
                item.timeGroup2 = find(groups, item.t2);
                item.timeGroup3 = find(groups, item.t3);
                item.timeGroup4 = find(groups, item.t4);
                item.timeGroup5 = find(groups, item.t5);
                item.timeGroup6 = find(groups, item.t6);
                item.timeGroup7 = find(groups, item.t7);
            }
            return list;
        }

        /// <summary>
        /// TryGetValue avoids the KeyNotFoundException that the indexer would throw.
        /// </summary>
        private static NewTimeGroup find(Dictionary<int, NewTimeGroup> groups, int id)
        {
            NewTimeGroup group;
            return groups.TryGetValue(id, out group) ? group : null;
        }

        /// <summary>
        /// 已占用的设备位置（SCHEDULE_SID）。
        /// </summary>
        public List<int> listIdAll(ScheduleQuery query)
        {
            DataTable table = SQLManagement.SendWithReceipt(string.Format("select SCHEDULE_SID from TUNNEL_SCHEDULE {0}", query.getParms()));
            // Returns one SCHEDULE_SID for each matching row; an empty table gives an empty list.
            return table.Rows.Cast<DataRow>().Select(row => row.intValue("SCHEDULE_SID")).ToList();
        }
    }
}
