/*
 * Holds one pending centre-verification request for a single access-device channel, keyed by
 * device index (di) and tunnel. fillData loads the channel fields and one CenterConfirmUserInfo
 * per row from a query result. The device property is assigned separately, and the door,
 * tunnel-name and camera members all derive from it. CanSendRemoteOpenDoor checks the
 * accesstunnel_request table before OpenDoor sends a remote unlock command. updateAck writes the
 * decision back only while the request is still in process. Equality and == compare di and tunnel
 * only.
 */
using DalsaVo;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Basic;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorriMex.ServiceOperation.AccessSystem
{
    public class CenterConfirmInfo
    {
        public int di { get; private set; }
        /// <summary>
        /// One-based channel number. It is set only by fillData and is used for both the door
        /// lookup and the database queries.
        /// </summary>
        public int tunnel { get; private set; }
        public string DeviceName { get; private set; }
        /// <summary>
        /// Value in seconds; each SQL call multiplies it by 1000 before passing it.
        /// </summary>
        private const int Timeout = 30;
        public Device.Device device { get; set; }
        public List<CenterConfirmUserInfo> userList { get; private set; }
        /// <summary>
        /// 当前门对象
        /// </summary>
        public Device.Door CurrentDoor
        {
            get
            {
                // Doors is indexed from zero while tunnel counts from one, so tunnel 2 selects
                // Doors[1]. Any other device type, including a null device, yields null.
                if (device is AccessDevice)
                {
                    return (device as AccessDevice).Doors[tunnel - 1];
                }
                return null;
            }
        }
        /// <summary>
        /// 当前通道名称
        /// </summary>
        public string currentDoorName
        {
            get
            {
                // New-access devices name the channel by tunnel index; other devices take the name
                // from the door object found through CurrentDoor.
                if (isNewAccessDev)
                {
                    return NewAccessDevice.doorName(tunnel);
                }
                else
                {
                    return CurrentDoor.doorName;
                }
            }
        }
        /// <summary>
        /// 开门
        /// </summary>
        public bool OpenDoor()
        {
            RemoteControlType type = RemoteControlType.None;
            // Maps the door type to a remote command. Types not listed leave the type as None, so
            // the method returns false without sending anything.
            switch (CurrentDoor.doorType)
            {
                case DoorType.CashLocker://现金箱
                    type = RemoteControlType.CashUnlock;
                    break;
                case DoorType.Ain:
                case DoorType.Aout:
                    //开A门
                    type = RemoteControlType.OpenDoorA;
                    break;
                case DoorType.SmartIC:
                    // A SmartIC door gets its own unlock command only on a 4G device; on other
                    // devices it is opened as door A.
                    if (device is FourGAccessDevice)
                    {
                        type = RemoteControlType.SmartICUnlock;
                    }
                    else
                    {
                        type = RemoteControlType.OpenDoorA;
                    }
                    break;
                case DoorType.Bin:
                case DoorType.Bout:
                    //开B门
                    type = RemoteControlType.OpenDoorB;
                    break;
                case DoorType.Cin:
                case DoorType.Cout:
                    //开C门
                    type = RemoteControlType.OpenDoorC;
                    break;
                case DoorType.Din:
                case DoorType.Dout:
                    //开D门
                    type = RemoteControlType.OpenDoorD;
                    break;
                case DoorType.SmartLocker:
                    //智能柜解锁
                    type = RemoteControlType.SmartUnlock;
                    break;
            }
            if (type != RemoteControlType.None)
            {
                // 4G devices also need the door index, which getDoorIndex resolves from the door
                // type.
                if (device is FourGAccessDevice)
                {
                    return device.sendRemoteCommand(type, (int)(device as FourGAccessDevice).getDoorIndex(CurrentDoor.doorType, false));
                }
                else
                {
                    return device.sendRemoteCommand(type);
                }
            }
            else
                return false;
        }
        public void fillData(DataTable row)
        {
            // A null or empty table leaves every existing value, including userList, unchanged.
            if (row != null && row.Rows.Count > 0)
            {
                // di, tunnel and device name are read from the first row only, on the assumption
                // that every row belongs to the same channel.
                di = int.Parse(row.Rows[0]["di"].ToString());
                tunnel = int.Parse(row.Rows[0]["tunnel"].ToString());
                DeviceName = row.Rows[0]["dnm"].ToString();
                userList = new List<CenterConfirmUserInfo>();
                foreach (DataRow item in row.Rows)
                {
                    var user = new CenterConfirmUserInfo();
                    user.fillData(item);
                    // Each user receives the total row count so its window width can match the
                    // number of users shown together.
                    user.updateWidth(row.Rows.Count);//初始化时更新窗体宽度
                    userList.Add(user);
                }
            }
        }
        public bool isNewAccessDev
        {
            get
            {
                return device is NewAccessDevice;
            }
        }

        public AccessTunnel getCurrentNewAccessTunnel
        {
            get
            {

                // Logs and returns null when no device is set or it is another device type.
                if (device == null || !(device is NewAccessDevice))
                {
                    DalsaVo.Logger.Info("device 设备是空的，或者不是 NewAccessDevice类型");
                    return null;
                }
                else
                {
                    // Linear search for the entry whose tunnelIndex equals this channel's tunnel;
                    // null if none matches.
                    foreach (var item in (device as NewAccessDevice).tunnelList)
                    {
                        if (item.tunnelIndex == tunnel)
                        {
                            return item;
                        }
                    }
                    return null;
                }
            }
        }
        public override bool Equals(object obj)
        {
            if (obj is CenterConfirmInfo)
            {
                // Two instances are equal when di and tunnel match, whatever their users or
                // device.
                if ((obj as CenterConfirmInfo).di == this.di && (obj as CenterConfirmInfo).tunnel == this.tunnel)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }
        public static bool operator ==(CenterConfirmInfo a, CenterConfirmInfo b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            return a.tunnel == b.tunnel && a.di == b.di;
        }
        public static bool operator !=(CenterConfirmInfo a, CenterConfirmInfo b)
        {
            return !(a == b);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Returns an empty string when a remote open may go ahead, otherwise a reason text. When
        /// no request row exists, the result is also empty. Example: a CenterVerify row with ack
        /// Process whose tm is 120 s old, with a 60 s centerverifyTimeOut, returns the timeout
        /// message.
        /// </summary>
        public string CanSendRemoteOpenDoor()
        {
            string reason = string.Empty;
            System.Data.DataTable dataTable = SQLManagement.SendWithReceipt($"select * from accesstunnel_request where di={di} and tunnel={tunnel}", Timeout * 1000);
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                AccessTunnelRequestType ri = (AccessTunnelRequestType)int.Parse(dataTable.Rows[0]["ri"].ToString());
                if (ri == AccessTunnelRequestType.CenterVerify)
                {
                    AckType ack = (AckType)int.Parse(dataTable.Rows[0]["ack"].ToString());
                    if (ack == AckType.Process)
                    {
                        // tm is stored as a number; it is formatted as a hexadecimal string, which
                        // is the form longToDateTime takes.
                        DateTime tm = CommonHandler.longToDateTime(long.Parse(dataTable.Rows[0]["tm"].ToString()).ToString("X"));
                        // Seconds elapsed since the request was made, compared against the
                        // configured centre-verify timeout.
                        if ((new TimeSpan(DateTime.Now.Ticks - tm.Ticks).TotalSeconds) > EnvironmentInfo.centerverifyTimeOut)
                        {
                            reason = "请求已超时";
                        }
                    }
                    else
                    {
                        reason = "请求已经被处理";
                    }
                }
                else
                {
                    reason = "没有中心验证请求或者请求已经被处理";
                }
            }
            return reason;
        }
        public bool updateAck(AckType type)
        {
            // The where clause matches only a CenterVerify request still in Process, so a request
            // that was already answered is left unchanged. The return value is whatever
            // SendWithNoReceipt reports.
            return SQLManagement.SendWithNoReceipt($"update accesstunnel_request set ack={((byte)type)} where di={di} and tunnel={tunnel} and ri={((byte)AccessTunnelRequestType.CenterVerify)} and ack={((byte)AckType.Process)}", Timeout * 1000);
        }
        /// <summary>
        /// 获取当前照片通道信息
        /// </summary>
        /// <returns></returns>
        public TorriMex.ServiceOperation.Camera.CameraBase getCmera()
        {
            // This local variable shadows the tunnel property. It holds a camera channel, not the
            // access channel number.
            TorriMex.ServiceOperation.Camera.CameraTunnel tunnel = TorriMex.ServiceOperation.Camera.CameraTunnel.Disable;
            if (CurrentDoor != null && CurrentDoor.doorType != DoorType.Disable)
            {
                if (CurrentDoor.doorType == DoorType.CashLocker)
                    tunnel = TorriMex.ServiceOperation.Camera.CameraTunnel.CashTunnel;
                else if (CurrentDoor.doorType == DoorType.SmartLocker)
                    tunnel = TorriMex.ServiceOperation.Camera.CameraTunnel.SmartTunnel;
                else
                {
                    // Apart from the two locker types, the door type value is halved with integer
                    // division, so consecutive values share one camera channel; for example,
                    // values 4 and 5 both give 2.
                    tunnel = (TorriMex.ServiceOperation.Camera.CameraTunnel)((int)CurrentDoor.doorType / 2);
                }
            }
            if (isNewAccessDev)
            {
                // New-access devices look cameras up by their AccessTunnel object, and only the
                // first camera in the list is returned.
                var list = TorriMex.ServiceOperation.Camera.CameraManagement.Instance.getCameraListByTunnel(getCurrentNewAccessTunnel);
                if (list != null && list.Count > 0)
                {
                    return list[0];
                }
                else
                    return null;
            }
            else
                return TorriMex.ServiceOperation.Camera.CameraManagement.Instance.getCameraByDiAndDevTunnel(device, tunnel);

        }

        /// <summary>
        /// 获取当前通道的摄像头列表
        /// </summary>
        /// <returns></returns>
        public List<TorriMex.ServiceOperation.Camera.CameraBase> getCmeras()
        {
            TorriMex.ServiceOperation.Camera.CameraTunnel tunnel = TorriMex.ServiceOperation.Camera.CameraTunnel.Disable;
            if (CurrentDoor != null && CurrentDoor.doorType != DoorType.Disable)
            {
                if (CurrentDoor.doorType == DoorType.CashLocker)
                    tunnel = TorriMex.ServiceOperation.Camera.CameraTunnel.CashTunnel;
                else if (CurrentDoor.doorType == DoorType.SmartLocker)
                    tunnel = TorriMex.ServiceOperation.Camera.CameraTunnel.SmartTunnel;
                else
                {
                    // Same door-to-camera channel mapping as in getCmera.
                    tunnel = (TorriMex.ServiceOperation.Camera.CameraTunnel)((int)CurrentDoor.doorType / 2);
                }
            }
            if (isNewAccessDev)
            {
                // Returns the whole camera list for the new-access tunnel, or null when it is
                // empty.
                var list = TorriMex.ServiceOperation.Camera.CameraManagement.Instance.getCameraListByTunnel(getCurrentNewAccessTunnel);
                if (list != null && list.Count > 0)
                {
                    return list;
                }
                else
                    return null;
            }
            else
                return TorriMex.ServiceOperation.Camera.CameraManagement.Instance.getCameraListByDevice(device).FindAll(c => c.DeviceTunnel == tunnel);
        }
    }
}
