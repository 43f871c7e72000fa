/*
 * Reads access tunnels joined to their devices. It can return every tunnel matching a filter, or
 * only the tunnels reached through TUNNEL_PRI rights rows joined to employees. The shared Columns
 * list is also put into other services' selects, so their rows carry the tunnel and device fields
 * together. The constructor is private and callers use the single Instance.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using System.Collections.Generic;

namespace TorriMex.ServiceOperation.NewAccess.Service
{
    public class AccessTunnelService
    {
        /// <summary>
        /// AccessTunnel.fillData读取的列（通道及其设备）。
        /// </summary>
        internal const string Columns = "ACCESS_TUNNEL.TUNNEL_ID,ACCESS_TUNNEL.TUNNEL_INDEX,ACCESS_TUNNEL.LOCK_TYPE,ACCESS_TUNNEL.ON_LINE,device.*";

        private AccessTunnelService()
        {
        }
        public static readonly AccessTunnelService Instance = new AccessTunnelService();

        public List<AccessTunnel> list(DeviceTunnelQuery query)
        {
            // The text from getParms goes after the join and before the ordering, so it must be a
            // clause that fits there, such as a where clause.
            return SQLManagement.SendWithReceipt(string.Format("select {0} from ACCESS_TUNNEL join device on device.di=ACCESS_TUNNEL.di {1} order by ACCESS_TUNNEL.TUNNEL_ID",
                Columns, query.getParms())).list<AccessTunnel>();
        }

        /// <summary>
        /// 人员有权限的通道。
        /// </summary>
        public List<AccessTunnel> list(PriQuery query)
        {
            // distinct merges identical rows, for example when two employees' rights rows match
            // the filter for the same tunnel.
            return SQLManagement.SendWithReceipt(string.Format("select distinct {0} from ACCESS_TUNNEL join device on device.di=ACCESS_TUNNEL.di " +
                "join TUNNEL_PRI on TUNNEL_PRI.TUNNEL_ID=ACCESS_TUNNEL.TUNNEL_ID join employee on employee.wi=TUNNEL_PRI.wi {1} order by ACCESS_TUNNEL.TUNNEL_ID",
                Columns, query.getParms())).list<AccessTunnel>();
        }
    }
}
