/*
 * Represents a controller of the new access system. It registers itself in the device table,
 * queues remote commands through NewAccessCmd tagged with its sid, and holds the lock lists loaded
 * from AccessTunnelService. doorName gives a display name for a lock slot number.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using System;
using System.Collections.Generic;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class NewAccessDevice : Device.Device
    {
        public NewAccessDevice():base()
        {
            // Both lists are created only here and afterwards only refilled in place, so callers
            // never see null.
            this.tunnelList = new List<AccessTunnel>();
            this.lianDongtunnelList = new List<AccessTunnel>();

            deviceType = Device.DeviceType.NewAccessSystem;
        }

        public override string VersionString
        {
            get
            {
                return "新版控制器";
            }
        }

        public override bool showInListWatch
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 锁list
        /// </summary>
        public List<AccessTunnel> tunnelList { get; private set; }

        /// <summary>
        /// 联动锁
        /// </summary>
        public List<AccessTunnel> lianDongtunnelList { get; private set; }

        public override bool AddDevice()
        {
            // Single quotes in the name and IP text are doubled, and the device type is stored as
            // its byte value.
            bool b = SQLManagement.SendWithNoReceipt(string.Format("insert into device(did,dt,dnm,ai,ip,port,COMMUNICATION_MODE) " +
               " values({0},{1},'{2}',{3},'{4}',{5},{6})", deviceId, (byte)deviceType, (deviceName ?? "").Replace("'", "''"), reginID, (Convert.ToString(ipAddress) ?? "").Replace("'", "''"), port, (int)communicationMode));

            return b;
        }


        public override bool sendRemoteCommand(RemoteControlType type, int tunnel)
        {
            var cmd = new NewAccessCmd();
            cmd.tunnelId = tunnel;
            // The remote control type is reinterpreted as a CmdType through its byte value, so
            // both enums must share numbering.
            cmd.cmdType = (CmdType)(byte)type;
            cmd.di = sid;
            // A zero slot index is sent, which cmdParser shows as undefined.
            cmd.tunnelIndex = 0;
            return cmd.excuteCmd();
        }

        public override bool sendRemoteCommand(RemoteControlType type, int tunnel, int tunnelIndex)
        {
            var cmd = new NewAccessCmd();
            cmd.tunnelId = tunnel;
            cmd.cmdType = (CmdType)(byte)type;
            cmd.di = sid;
            cmd.tunnelIndex = tunnelIndex;
            return cmd.excuteCmd();
        }

        public void loadTunnelList()
        {
            DeviceTunnelQuery q = new DeviceTunnelQuery();
            // Lock rows are selected by this device's sid, passed as text.
            q.devId = this.sid.ToString();
            var list = AccessTunnelService.Instance.list(q);
            // A null result keeps the previous list, while an empty one clears it.
            if (list != null)
            {
                this.tunnelList.Clear();
                this.tunnelList.AddRange(list);
            }
        }

        public static string doorName(int tunnelIndex)
        {
            string name = "";
            switch (tunnelIndex)
            {
                // The in and out slots of a door share one lock name, so 4 and 5 both give the B
                // lock. Unlisted slots fall back to "通道：" plus the number.
                case 2:
                case 3:
                    name = "A(外门)锁";
                    break;
                case 4:
                case 5:
                    name = "B(内门)锁";
                    break;
                case 6:
                    name = "C锁";
                    break;
                case 7:
                    name = "D锁";
                    break;
                case 8:
                case 9:
                    name = "加钞间锁";
                    break;
                default:
                    name = "通道：" + tunnelIndex;
                    break;
            }

            return name;
        }

    }
}
