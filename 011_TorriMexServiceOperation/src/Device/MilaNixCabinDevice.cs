/*
 * Represents a MilaNix cabin controller whose 64-bit did packs the device type from bit 56 up, a
 * one-byte number in bits 48 to 55 and a 48-bit MAC in the low bits. fillData unpacks those parts
 * from the row. getDeviceDid packs them again for AddMilaNixDevice, which also stores the host and
 * firmware versions set through the clamping integer properties. Its status always reads as idle,
 * whatever the online state.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Cmd;
using System;
using System.Linq;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 星辰加钞机设备
    /// </summary>
    public class MilaNixCabinDevice : Device
    {

        public MilaNixCabinDevice()
        {
            deviceType = DeviceType.MilaNixCabinController;
            offLineTime = DateTime.Now.AddDays(-1);
        }

        public override string brand
        {
            get
            {
                return "星辰";
            }
        }
        /// <summary>
        /// 控制箱状态
        /// </summary>
        public override DeviceCurrentStatus currentStatus
        {
            get
            {
                // Returns Idel even when offline. The setter still stores the value in the base,
                // where RealCurrentStatus exposes it.
                return DeviceCurrentStatus.Idel;
            }

            set
            {
                base.currentStatus = value;
            }
        }

        public override void fillData(System.Data.DataRow row)
        {
            base.fillData(row);
            // did is parsed again as decimal. Bits 48 to 55 become num and the low 48 bits become
            // mac, e.g. 0x05030A0B0C0D0E0F gives num 3 and mac 0x0A0B0C0D0E0F.
            long did = long.Parse(row["did"].ToString());
            num = (byte)((did >> 48) & 0xFF);
            mac = did & 0xFFFFFFFFFFFF;
        }
        public byte num
        {
            get;
            private set;
        }
        public long mac { get; private set; }

        private int _fversion;
        private int _hversion;

        public int NumInt
        {
            get
            {
                // Shown with an offset of 10000; the setter removes that offset again, so a
                // value read back and set again round-trips.
                return num + 10000;
            }
            set
            {
                // Values below 10000 are taken as they are. The byte cast keeps only the low 8
                // bits in an unchecked context, so a result above 255 wraps.
                num = (byte)(value >= 10000 ? value - 10000 : value);
            }
        }

        /// <summary>
        /// 设备固件版本
        /// </summary>
        public int FrimwareVersionInt
        {
            get
            {
                return _fversion;
            }
            set
            {
                if (value >= 10000)
                    value = 9999;
                _fversion = value;
                firmwareVersion = parseVersion(value.ToString());
            }
        }

        /// <summary>
        /// 设备主机版本
        /// </summary>
        public int HostVersionInt
        {
            get
            {
                return _hversion;
            }
            set
            {
                // Same clamping and formatting as FrimwareVersionInt, feeding hostVersion.
                if (value >= 10000)
                    value = 9999;
                _hversion = value;
                hostVersion = parseVersion(value.ToString());
            }
        }
        /// <summary>
        /// 控制箱Mac
        /// </summary>
        public String MacString
        {
            get
            {
                return longTomac(mac);
            }
            set
            {
                mac = macToLong(value);
            }
        }
        /// <summary>
        /// 检查mac是否符合要求
        /// </summary>
        /// <returns></returns>
        public string CheckMac()
        {
            // Only a zero MAC is rejected.
            if (mac == 0)
            {
                return "MAC不能为空";
            }
            return String.Empty;
        }

        private String longTomac(long mac)
        {
            // Writes the MAC as 12 upper-case hex digits in hyphen-separated pairs, e.g.
            // 0x0A0B0C0D0E0F becomes "0A-0B-0C-0D-0E-0F".
            String s = mac.ToString("X").PadLeft(12, '0');
            return String.Format("{0}-{1}-{2}-{3}-{4}-{5}", s.Substring(0, 2), s.Substring(2, 2), s.Substring(4, 2), s.Substring(6, 2), s.Substring(8, 2), s.Substring(10, 2));
        }

        private long macToLong(string mac)
        {
            // Expects dot-separated decimal parts and turns each into two hex digits, e.g.
            // "10.11.12.13.14.15" gives 0x0A0B0C0D0E0F. A part that is not a number makes
            // int.Parse throw.
            String[] ss = mac.Trim().Split('.');
            String s = String.Empty;
            foreach (string item in ss)
            {
                s += int.Parse(item).ToString("X").PadLeft(2, '0');
            }
            return Convert.ToInt64(s, 16);
        }

        public long getDeviceDid()
        {
            // Rebuilds the did in the layout fillData unpacks: the type in hex, then num as two
            // hex digits and the MAC as twelve, e.g. num 3 and mac 0x0A0B0C0D0E0F append "03" and
            // "0A0B0C0D0E0F".
            String s = ((byte)deviceType).ToString("X");
            s += num.ToString("X").PadLeft(2, '0');
            s += mac.ToString("X").PadLeft(12, '0');
            return Convert.ToInt64(s, 16);
        }

        public bool AddMilaNixDevice()
        {
            // Stores the packed did and writes HostVersionInt to mv and FrimwareVersionInt to nv.
            return SQLManagement.SendWithNoReceipt(string.Format("insert into device(did,dt,dnm,ai,ip,mv,nv) values({0},{1},'{2}',{3},'{4}',{5},{6})", getDeviceDid(), (byte)deviceType, escapeSql(deviceName), reginID, escapeSql(ipAddress), HostVersionInt, FrimwareVersionInt), 30000);
        }

        /// <summary>
        /// 检测此控制箱是否控制
        /// </summary>
        /// <returns></returns>
        public bool IsGetEventList()
        {
            // Looks for the newest cht row of this device with command type CabinLookLog and an
            // ack above 200; any such row gives true.
            String sql = string.Format("select first 1 * from cht where di={0} and ct={1} and ack >200  order by ci desc ", sid, (byte)CabinTunnelCmdType.CabinLookLog);
            var data = SQLManagement.SendWithReceipt(sql, 30000);
            if (data != null && data.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
