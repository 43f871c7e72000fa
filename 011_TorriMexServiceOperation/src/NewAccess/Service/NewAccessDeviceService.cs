/*
 * Builds a cache of every device keyed by sid, combining typed device rows with the general device
 * list.
 */
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using System.Collections.Generic;

namespace TorriMex.ServiceOperation.NewAccess.Service
{
    public class NewAccessDeviceService
    {
        private DeviceManagement doDevice = new DeviceManagement();

        private NewAccessDeviceService()
        {
        }
        public static readonly NewAccessDeviceService Instance = new NewAccessDeviceService();

        /// <summary>
        /// 全部设备，按di；null表示尚未加载。
        /// </summary>
        public Dictionary<int, Device.Device> allDevInfoDic { get; private set; }

        /// <summary>
        /// 按设备类型建立各设备（新门禁设备带其通道），其余类型为普通设备。
        /// </summary>
        public void loadAllDevInfoToAllDevInfoDic()
        {
            // The dictionary is built locally and assigned at the end, so readers keep seeing the
            // previous dictionary until loading finishes, or if a query throws.
            Dictionary<int, Device.Device> dic = new Dictionary<int, Device.Device>();
            // The third query left joins tunnels, so a new-access device with no tunnels is still
            // read.
            string[] sqls = {
                "select * from device join access_dev on access_dev.di=device.di",
                "select * from device join cabin_dev on cabin_dev.di=device.di",
                "select ACCESS_TUNNEL.TUNNEL_ID,ACCESS_TUNNEL.TUNNEL_INDEX,ACCESS_TUNNEL.LOCK_TYPE,ACCESS_TUNNEL.ON_LINE,device.* from device left join ACCESS_TUNNEL on ACCESS_TUNNEL.di=device.di where device.dt=" + (int)DeviceType.NewAccessSystem
            };
            foreach (string sql in sqls)
            {
                foreach (Device.Device dev in doDevice.getBackgroundDevices(SQLManagement.SendWithReceipt(sql)))
                {
                    // The indexer lets a later row or query replace an earlier device with the
                    // same sid.
                    dic[dev.sid] = dev;
                }
            }
            foreach (Device.Device dev in doDevice.getAllDevice())
            {
                // General devices only fill sids not already set by the typed queries, so the
                // typed objects take precedence.
                if (!dic.ContainsKey(dev.sid))
                    dic.Add(dev.sid, dev);
            }
            allDevInfoDic = dic;
        }
    }
}
