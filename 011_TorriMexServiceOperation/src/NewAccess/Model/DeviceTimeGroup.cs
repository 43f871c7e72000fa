/*
 * Links a time group to a lock channel for one row of the channel-time table. fillData reads the
 * link and its NewTimeGroup, then the AccessTunnel from the same row. fillTimeData skips the
 * tunnel and leaves tunnelInfo null. delete removes the link by TUNNEL_TIME_ID.
 */
using DalsaVo;
using System.Data;
using System.Linq;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class DeviceTimeGroup : IFillData<DeviceTimeGroup>
    {
        public int id { get; set; }
        public AccessTunnel tunnelInfo { get; set; }
        public NewTimeGroup timeGroup { get; set; }
        public int sid { get; set; }
        public void fillData(DataRow row)
        {
            fillTimeData(row);
            tunnelInfo = new AccessTunnel();
            tunnelInfo.fillData(row);
        }

        public void fillTimeData(DataRow row)
        {
            id = row.intValue("TUNNEL_TIME_ID");
            sid = row.intValue("TIME_SID");
            timeGroup = new NewTimeGroup();
            timeGroup.fillData(row);
        }

        public bool @delete()
        {
            return Basic.SQLManagement.SendWithNoReceipt(string.Format("delete from TUNNEL_Time where   TUNNEL_TIME_ID={0}", id));
        }
    }
}
