/*
 * Holds one lock channel of an access device, read from a data row, and builds display text from
 * it. The channel type comes from tunnelIndex, and deviceName joins the owning device's name with
 * that type and an offline suffix. fillData also builds the owning NewAccessDevice from the same
 * row, so that row must carry both channel and device columns. fillDataWithNodevice reads only the
 * channel columns and leaves device null. delete removes the row by TUNNEL_ID.
 */
using TorriMex.ServiceOperation.NewAccess.Constant;
using System.Data;
using DalsaVo;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class AccessTunnel : IFillData<AccessTunnel>
    {

        public int id { get; set; } 
        /// <summary>
        /// 设备ID
        /// </summary>
        public int devId { get; set; } 
        /// <summary>
        /// 设备在线状态 0 脱机 1 在线
        /// </summary>
        public byte onLine { get; set; } 

        /// <summary>
        /// Offset by 16 from the lock type's numeric value, e.g. a lock type whose value is 2 gives
        /// 18.
        /// </summary>
        public int tunnelCameraId { get { return 16 + (int)lockType; } }
        /// <summary>
        /// 通道索引
        /// </summary>
        public int tunnelIndex { get; set; } 

        public TunnelType tunnelType { get { return (TunnelType)tunnelIndex; } }


        
        /// <summary>
        /// 锁类型
        /// </summary>
        public LockType lockType { get; set; }

        public string deviceName
        {
            get
            {
                // With no device attached, as after fillDataWithNodevice, only the channel text is
                // returned.
                if (device != null)
                    return string.Format("{0}-{1}", device.deviceName, tuunelString);
                return tuunelString;
            }
        }
        public string tuunelString
        {
            get
            {
                // Any onLine value other than 1 adds the offline suffix. This includes the default
                // 0 when no on_line column was read.
                return tunnelType.GetName()+(onLine==1?"":"-下线");
            }
        }

        public NewAccessDevice device { get; set; }

        
        public void fillData(DataRow row)
        {
            id = row.intValue("TUNNEL_ID");
            devId = row.intValue("di");
            tunnelIndex = row.intValue("TUNNEL_INDEX");
            lockType = (LockType)row.intValue("lock_Type");
            // on_line is optional; when the column is missing, onLine keeps its previous value.
            if (row.Table.Columns.Contains("on_line"))
            {
                onLine = row.byteValue("on_line");
            }
            device = new NewAccessDevice();
            device.fillData(row);
        }

        public void fillDataWithNodevice(DataRow row)
        {
            id = row.intValue("TUNNEL_ID");
            devId = row.intValue("di");
            tunnelIndex = row.intValue("TUNNEL_INDEX");
            lockType = (LockType)row.intValue("lock_Type");
            if (row.Table.Columns.Contains("on_line"))
            {
                onLine = row.byteValue("on_line");
            }
        }

        public bool @delete()
        {
            return Basic.SQLManagement.SendWithNoReceipt(string.Format("delete from ACCESS_TUNNEL where   TUNNEL_ID={0}", id));
        }

        /// <summary>
        /// Pairs of indexes share a label, e.g. 4 and 5 both give the B lock. Indexes outside 2 to
        /// 9 fall back to showing the raw number.
        /// </summary>
        public string doorName() {
            string labelInfo = "";
            switch (tunnelIndex)
            {
                case 2:
                case 3:
                    labelInfo = "A(外门)锁";
                    break;
                case 4:
                case 5:
                    labelInfo = "B(内门)锁";
                    break;
                case 6:
                    labelInfo = "C锁";
                    break;
                case 7:
                    labelInfo = "D锁";
                    break;
                case 8:
                case 9:
                    labelInfo = "加钞间锁";
                    break;
                default:
                    labelInfo = "通道：" + tunnelIndex;
                    break;
            }
            return labelInfo;
        }
    }
}
