/*
 * Manages which time groups occupy a tunnel's device slots, numbered 0-15 by TIME_SID. It lists
 * them by filter or by tunnel, and adds new groups into the lowest free slots. addDeviceTimeGroup
 * first reads the tunnel's current rows through listByTunnelId, then inserts one TUNNEL_TIME row
 * for each group not yet present.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using System.Collections.Generic;
using System.Linq;

namespace TorriMex.ServiceOperation.NewAccess.Service
{
    /// <summary>
    /// 通道上的时段（TUNNEL_TIME）：TIME_SID为时段在设备上的位置0-15。
    /// </summary>
    public class DeviceTimeGroupService
    {
        private DeviceTimeGroupService()
        {
        }
        public static readonly DeviceTimeGroupService Instance = new DeviceTimeGroupService();

        /// <summary>
        /// Shared select that joins each TUNNEL_TIME row to its time group, tunnel and device
        /// columns. It ends with a space so a where clause can follow it directly.
        /// </summary>
        private const string Select = "select TUNNEL_TIME.TUNNEL_TIME_ID,TUNNEL_TIME.TIME_SID,TIME_GROUP.*," + AccessTunnelService.Columns +
            " from TUNNEL_TIME join TIME_GROUP on TIME_GROUP.TIME_ID=TUNNEL_TIME.TIME_ID join ACCESS_TUNNEL on ACCESS_TUNNEL.TUNNEL_ID=TUNNEL_TIME.TUNNEL_ID" +
            " join device on device.di=ACCESS_TUNNEL.di ";

        public List<DeviceTimeGroup> list(DeviceTimeGroupQuery query)
        {
            return SQLManagement.SendWithReceipt(Select + query.getParms() + " order by TUNNEL_TIME.TUNNEL_TIME_ID").list<DeviceTimeGroup>();
        }

        public List<DeviceTimeGroup> listByTunnelId(int tunnelId)
        {
            Dictionary<string, string> parms = new Dictionary<string, string>();
            parms.Add("TUNNEL_ID", tunnelId.ToString());
            // The tunnel id is passed as a bound parameter rather than formatted into the SQL
            // text.
            return SQLManagement.SendWithReceipt(Select + "where ACCESS_TUNNEL.TUNNEL_ID=:TUNNEL_ID order by TUNNEL_TIME.TUNNEL_TIME_ID", parms).list<DeviceTimeGroup>();
        }

        /// <summary>
        /// 把通道上还没有的时段加到最小的空位上；空位不足时返回false。
        /// </summary>
        public bool addDeviceTimeGroup(AccessTunnel tunnel, List<NewTimeGroup> groups)
        {
            List<DeviceTimeGroup> existing = listByTunnelId(tunnel.id);
            List<int> used = existing.Select(g => g.sid).ToList();
            foreach (NewTimeGroup group in groups)
            {
                // Only the rows read at the start are checked, so a group listed twice in groups
                // is inserted into two slots.
                if (existing.Any(g => g.timeGroup.id == group.id))
                    continue;
                // Picks the lowest slot from 0 to 15 that is not in used, or -1 when all 16 are
                // taken; for example, used {0,1,3} gives 2.
                int sid = Enumerable.Range(0, 16).Where(i => !used.Contains(i)).DefaultIfEmpty(-1).First();
                // Returning false here leaves any groups inserted earlier in this call in place.
                if (sid < 0)
                    return false;
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("TUNNEL_ID", tunnel.id.ToString());
                parms.Add("TIME_ID", group.id.ToString());
                parms.Add("TIME_SID", sid.ToString());
                if (!SQLManagement.SendWithNoReceipt("insert into TUNNEL_TIME(TUNNEL_ID,TIME_ID,TIME_SID) values(:TUNNEL_ID,:TIME_ID,:TIME_SID)", parms))
                    return false;
                // Marking the slot as used makes the next group take the following free slot.
                used.Add(sid);
            }
            return true;
        }
    }
}
