/*
 * Defines the shared base for the program's camera types. It holds a camera's connection settings
 * and the controller channel it is bound to. It validates those settings and saves them to the
 * cameras table. It also turns the bound channel into a remote unlock command that is sent through
 * the owning device. Subclasses supply the brand, init, live view start and stop, and cleanup.
 * CameraManagement builds instances and loads table rows into them through fillData, and the
 * device given to the constructor keys every query and command by its sid.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess;
using TorriMex.ServiceOperation.NewAccess.Model;
using System;
using System.Linq;
using TorriMex.Basic;
namespace TorriMex.ServiceOperation.Camera
{
    public abstract class CameraBase : ICamera, DalsaVo.IFillData
    {
        //监控设备
        public Device.Device currentDev;

        /// <summary>
        /// Starts false, and disableTalk can only clear it; nothing in this base sets it to true,
        /// so canTalk reports true only when a subclass sets this field itself.
        /// </summary>
        protected bool _canTalk;

        public abstract CameraBrand Brand { get; }

        public abstract bool init();

        public abstract bool startRealPlay(IntPtr handle);

        public CameraBase(Device.Device dev)
        {
            currentDev = dev;
        }

        public virtual bool supportCap
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The base returns false without writing a file, even though supportCap reports true, so a
        /// picture is only produced by subclasses that override this.
        /// </summary>
        public virtual bool CapturePicture(string fileName)
        {
            return false;
        }

        public virtual bool hasIp
        {
            get
            {
                return true;
            }
        }

        public virtual bool canTalk
        {
            get
            {
                return _canTalk;
            }
        }

        public void disableTalk()
        {
            _canTalk = false;
        }

        public abstract void stopRealPlay();

        public abstract void cleanup();

        public bool haveEmgency = false;

        /// <summary>
        /// 通讯端口
        /// </summary>
        public virtual string PortName
        {
            get
            {
                return "通讯端口：";
            }
        }
        /// <summary>
        /// 监控通道
        /// </summary>
        public virtual string TunnelName
        {
            get
            {
                return "监控通道：";
            }
        }

        /// <summary>
        /// Returns the message of the first rule that fails, or an empty string when all pass.
        /// Because the rules run in a fixed order, an empty username is reported even when the
        /// password is also empty. The null and whitespace checks come first, so the later Length
        /// and Contains calls never see a null Username, Password or IP. A null or blank Remark
        /// skips both of its checks. Example: Username "admin" with a 21-character Password fails
        /// the password length rule.
        /// </summary>
        public virtual string hasError()
        {
            if (string.IsNullOrWhiteSpace(Username))
            {
                return "用户名为空";
            }
            else if (string.IsNullOrWhiteSpace(Password))
            {
                return "密码为空";
            }
            else if (string.IsNullOrWhiteSpace(IP))
            {
                return "IP为空";
            }
            else if (!RegexPlus.checkIP(IP))
            {
                return "无效的IP";
            }
            else if (Username.Length > 20)
            {
                return "用户名长度过长";
            }
            else if (Password.Length > 20)
            {
                return "密码长度过长";
            }
            else if (!string.IsNullOrWhiteSpace(Remark) && Remark.Length > 100)
            {
                return "备注长度过长";
            }
            else if (Username.Contains("<")||Username.Contains(">"))
            {
                return "用户名不能含有<、>号！";
            }else if (Password.Contains("<") || Password.Contains(">"))
            {
                return "密码不能含有<、>号！";
            }
            else if (!string.IsNullOrWhiteSpace(Remark) && !RegexPlus.checkRegularLetters(Remark))
            {
                return CommonHandler.RegularLettersError;
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks uniqueness against stored rows in two steps. First it asks whether currentDev
        /// already has a camera on DeviceTunnel, then whether any device has a camera with the same
        /// IP and Tunnel. A Disable channel always passes the first step because that lookup
        /// returns null for Disable. A camera already saved under the same keys matches its own row
        /// here.
        /// </summary>
        public virtual string checkSetting(Device.Device device)
        {
            if (CameraManagement.Instance.getCameraByDiAndDevTunnel(currentDev, DeviceTunnel) != null)
            {
                return "该控制器通道已经使用";
            }
            else if (CameraManagement.Instance.getCameraByIPAndTunnel(currentDev, IP, Tunnel) != null)
            {
                return "该监控通道已经使用";
            }
            return string.Empty;
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Message { get; set; }



        public string Username { get; set; }

        public string Password { get; set; }

        public string IP { get; set; }

        /// <summary>
        /// 通道
        /// </summary>
        public int Tunnel { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Controller channel this camera is bound to. Together with currentDev.sid it forms the
        /// row key used by update and delete, and sendOpenDoor maps it to an unlock command.
        /// </summary>
        public CameraTunnel DeviceTunnel { get; set; }

        public string tunnelName
        {
            get
            {
                return EnumToString.GetName(DeviceTunnel);
            }
        }


        /// <summary>
        /// 登录时提示信息，主要用于登录失败时
        /// </summary>
        public virtual string LoginDefaultInfo
        {
            get { return string.Empty; }
        }

        public string Remark { get; set; }

        public string BrandName
        {
            get
            {
                return EnumToString.GetName(Brand);
            }
        }

        public OpenCameraType openCameraType { get; set; }

        public virtual bool startTalk()
        {
            return false;
        }

        public virtual void stopTalk()
        {
        }

        /// <summary>
        /// Copies one cameras row by column name; a null row leaves every property unchanged.
        /// DBNull text columns become empty strings. Port, deviceTunnel and tunnel are parsed from
        /// text, so a DBNull or non-numeric value in those columns throws FormatException. Brand is
        /// not read here, because it is fixed by the subclass that createCamera chose.
        /// </summary>
        public virtual void fillData(System.Data.DataRow row)
        {
            if (row == null)
                return;
            Username = row["unm"].ToString();
            Password = row["psw"].ToString();
            IP = row["ip"].ToString();
            Remark = row["remark"].ToString();
            Port = int.Parse(row["port"].ToString());
            DeviceTunnel = (CameraTunnel)int.Parse(row["deviceTunnel"].ToString());
            Tunnel = int.Parse(row["tunnel"].ToString());
        }

        /// <summary>
        /// Only the username and password are rewritten. The target row is found by currentDev.sid
        /// and DeviceTunnel, so changing DeviceTunnel before this call updates a different row.
        /// Placeholders are positional: {0} sid, {1} channel, {2} user, {3} password.
        /// </summary>
        public virtual bool update()
        {
            return SQLManagement.SendWithNoReceipt(string.Format("update  cameras set UNM='{2}',psw='{3}' where di={0} and devicetunnel={1}", currentDev.sid, (int)DeviceTunnel, CameraManagement.escapeSql(Username), CameraManagement.escapeSql(Password)));
        }

        /// <summary>
        /// Writes a new row holding every stored field. Brand is stored as its byte value, which
        /// createCamera reads back with byte.Parse to choose the subclass. The owning device id
        /// comes from the di argument, not from currentDev.
        /// </summary>
        public virtual bool insert(int di)
        {
            return SQLManagement.SendWithNoReceipt(string.Format("INSERT INTO CAMERAS (IP, BRAND, UNM, PSW, TUNNEL, PORT, REMARK,di,deviceTunnel)VALUES ('{0}', {1}, '{2}', '{3}', {4}, {5}, '{6}',{7},{8})", CameraManagement.escapeSql(IP), (byte)Brand, CameraManagement.escapeSql(Username), CameraManagement.escapeSql(Password), Tunnel, Port, CameraManagement.escapeSql(Remark), di,(int)DeviceTunnel));
        }

        /// <summary>
        /// The parameter hides the DeviceTunnel property, so the mapping uses whatever channel is
        /// passed in. SmartICTunnel depends on the owner: a FourGAccessDevice gets SmartICUnlock
        /// and any other device gets OpenDoorA. The channels AIN through D all share
        /// NewAccessUnlock, and unlisted channels such as Disable or CabinTunnel return None.
        /// </summary>
        public RemoteControlType getOpenDoorRemote(CameraTunnel DeviceTunnel)
        {
            RemoteControlType remoteCommand = RemoteControlType.None;
            switch (DeviceTunnel)
            {
                case CameraTunnel.CashTunnel:
                    remoteCommand = RemoteControlType.CashUnlock;
                    break;
                case CameraTunnel.DoorA:
                    remoteCommand = RemoteControlType.OpenDoorA;
                    break;
                case CameraTunnel.SmartICTunnel:
                    if (currentDev is FourGAccessDevice)
                    {
                        remoteCommand = RemoteControlType.SmartICUnlock;
                    }
                    else
                        remoteCommand = RemoteControlType.OpenDoorA;
                    break;
                case CameraTunnel.DoorB:
                    remoteCommand = RemoteControlType.OpenDoorB;
                    break;
                case CameraTunnel.DoorC:
                    remoteCommand = RemoteControlType.OpenDoorC;
                    break;
                case CameraTunnel.DoorD:
                    remoteCommand = RemoteControlType.OpenDoorD;
                    break;
                case CameraTunnel.SmartTunnel:
                    remoteCommand = RemoteControlType.SmartUnlock;
                    break;
                case CameraTunnel.AIN:
                case CameraTunnel.AOUT:
                case CameraTunnel.BIN:
                case CameraTunnel.BOUT:
                case CameraTunnel.C:
                case CameraTunnel.D:
                    remoteCommand = RemoteControlType.NewAccessUnlock;
                    break;
                default:
                    break;
            }
            return remoteCommand;
        }

        /// <summary>
        /// 发送开门指令
        /// </summary>
        public virtual bool sendOpenDoor()
        {
            // An offline device gets nothing sent and the method returns false. A CabinDevice
            // always gets the plain Unlock command, whatever its channel.
            if (!currentDev.IsOnline)
                return false;
            if (currentDev is CabinDevice)
                return currentDev.sendRemoteCommand(RemoteControlType.Unlock);
            RemoteControlType remoteCommand = getOpenDoorRemote(DeviceTunnel);
            // A None mapping returns false. A FourGAccessDevice receives a door index that is
            // looked up from the command itself. A NewAccessDevice takes its target id and index
            // from paramObj, which must hold an AccessTunnel set before the call; a null paramObj
            // is logged and returns false. All other devices get the bare command.
            if (remoteCommand != RemoteControlType.None)
            {
                //四合一远程开门
                if (currentDev is FourGAccessDevice)
                {
                    return currentDev.sendRemoteCommand(remoteCommand, (int)(currentDev as FourGAccessDevice).getDoorIndexByRemoteControl(remoteCommand));
                }//新门禁门禁设备远程开门
                else if(currentDev is NewAccess.Model.NewAccessDevice)
                {
                    if(paramObj != null)
                    return currentDev.sendRemoteCommand(remoteCommand,(paramObj as AccessTunnel).id,(paramObj as AccessTunnel).tunnelIndex);
                    else
                    {
                        Logger.Info("新门禁视频监控无法发送开门指令 目标参数是空的");
                        return false;
                    }
                }else
                {
                    return currentDev.sendRemoteCommand(remoteCommand);
                }
            }
            return false;
        }

        /// <summary>
        /// Removes only the row keyed by currentDev.sid and DeviceTunnel, the same key update uses,
        /// so the device's other cameras stay.
        /// </summary>
        public virtual bool delete()
        {
            return SQLManagement.SendWithNoReceipt(string.Format("delete from cameras where di={0} and devicetunnel={1}",currentDev.sid,(int)DeviceTunnel));
        }


        virtual public void drawMsg(string msg)
        {

        }

        /// <summary>
        /// 用于临时存储的tag
        /// </summary>
        public object tag { get; set; }
        /// <summary>
        /// 监控操作时，绑定临时对象
        /// </summary>
        public object paramObj { get; set; }
    }
}
