/*
 * Models a controller device loaded from the device table and keeps it in step with the database.
 * DeviceBasic turns one DataRow into identity, type and installation fields. Device adds runtime
 * state: online flag, status, region, map position and alarm event. Its methods build SQL text and
 * send it through SQLManagement with a 30000 timeout, or pass remote commands to
 * CmdInfo.excuteCmd. The update and delete methods key their WHERE clause on sid, which fillData
 * sets from the "di" column, so a device should be filled from a row before they run.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Region;
using Sysania.Device;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 设备基类
    /// </summary>
    public class DeviceBasic : obj
    {
        public String deviceName { get; set; }
        public int port { get; set; }

        /// <summary>
        /// 设备是否是本厂的设备
        /// </summary>
        public bool SysaniaDevice
        {
            get
            {
                // Reads as: access controllers, MilaNix cabin controllers and NewAccessSystem
                // count as the maker's own; every other type does not.
                if (!(deviceType != DeviceType.AccessController && deviceType != DeviceType.MilaNixCabinController) || deviceType == DeviceType.NewAccessSystem)
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// 是否需要展示到设备列表
        /// </summary>
        public virtual bool showInListWatch
        {
            // Defaults to SysaniaDevice; the HY and YK cabin subclasses override it to always
            // return true.
            get
            {
                return SysaniaDevice;
            }
        }
        
        public DeviceType deviceType { get; set; }

        /// <summary>
        /// 设备类型字符串
        /// </summary>
        public string deviceTypeString
        {
            get
            {
                return EnumToString.GetName(deviceType);
            }
        }

        /// <summary>
        /// 填充数据
        /// </summary>
        /// <param name="row"></param>
        public virtual void fillData(DataRow row)
        {
            // A null row leaves every field as it was. A non-null row must hold did, dt, dnm and
            // di columns, and did and dt must be numeric text or the parse throws.
            if (row != null)
            {
                // did is read as a decimal number and stored as upper-case hex with a "0x" prefix,
                // e.g. 255 becomes "0xFF"; NewVersion and AddDevice later use this string.
                deviceId = string.Format("0x{0}", long.Parse(row["did"].ToString()).ToString("X"));
                // The integer is cast straight to DeviceType, so a number with no named member
                // still gives a value.
                deviceType = (DeviceType)int.Parse(row["dt"].ToString());
                deviceName = row["dnm"].ToString();
                // An empty di leaves sid unchanged.
                if (!string.IsNullOrEmpty(row["di"].ToString()))
                {
                    sid = int.Parse(row["di"].ToString());
                }
              
                whNx = row.stringValue("whnx");
                whPhone = row.stringValue("whphone");
                wh = row.stringValue("wh");
                whRemark = row.stringValue("whremark");
                // Optional columns are tested with Columns.Contains, so rows from queries that
                // don't select them still load.
                if (row.Table.Columns.Contains("addTime"))
                {
                    long time = 0;
                    // A DBNull cell gives an empty string here and is treated like a missing time.
                    if (row["addTime"] != null&&!string.IsNullOrWhiteSpace(row["addTime"].ToString()))
                    {
                        // The stored number is decimal; it is rewritten as hex text for
                        // CommonHandler.longToDateTime and kept as a yyyy-MM-dd string. Zero or
                        // blank leaves addTime untouched, and changeTime turns the string back
                        // into a number with DateTimeTolong.
                        time = long.Parse(row["addTime"].ToString());
                    }
                    if (time > 0)
                        addTime = CommonHandler.longToDateTime(time.ToString("X")).ToString("yyyy-MM-dd");
                }
                // Same decoding as addTime, but the updateTime column feeds replaceTime.
                if (row.Table.Columns.Contains("updateTime"))
                {
                    long time = 0;
                    if (row["updateTime"] != null&&!string.IsNullOrWhiteSpace(row["updateTime"].ToString()))
                    {
                        time = long.Parse(row["updateTime"].ToString());
                    }
                    if (time > 0)
                        replaceTime = CommonHandler.longToDateTime(time.ToString("X")).ToString("yyyy-MM-dd");
                }
                if (row.Table.Columns.Contains("other")&&row["other"]!=null)
                {
                    // A DBNull value becomes an empty string here.
                    devNo = row["other"].ToString();
                }
                // Only a non-blank COMMUNICATION_MODE overwrites communicationMode, which
                // otherwise keeps its default of 0.
                if (row.Table.Columns.Contains("COMMUNICATION_MODE") && row["COMMUNICATION_MODE"] != null && !string.IsNullOrWhiteSpace(row["COMMUNICATION_MODE"].ToString()))
                {
                    communicationMode = row.byteValue("COMMUNICATION_MODE");
                }
            }
        }

        public string devNo { get; set; }



        /// <summary>
        /// 是否是四代设备
        /// </summary>
        public bool NewVersion
        {
            get
            {
                // True only when deviceId starts with "0xff" in any letter case. With fillData's
                // format this means the hex of did starts with FF, e.g. "0xFF01..." is true and
                // "0x1A..." false; a blank id is false.
                if (!String.IsNullOrWhiteSpace(deviceId))
                {
                    if (deviceId.ToLower().StartsWith("0xff"))
                        return true;
                    else
                    {
                        return false;
                    }
                }
                else
                    return false;

            }
        }

        /// <summary>
        /// 版本字符串
        /// </summary>
        public virtual string VersionString
        {
            get
            {
                // NewAccessSystem gets its own label and skips the generation check below.
                if (deviceType == DeviceType.NewAccessSystem)
                {
                    return "新版控制器";
                }
                return NewVersion ? "四代设备" : "三代设备";
            }
        }

        /// <summary>
        /// 设备品牌
        /// </summary>
        public virtual string brand
        {
            // Base label; each shown subclass supplies its own.
            get { return "示例"; }
        }


        /// <summary>
        /// 设备添加时间
        /// </summary>
        public string addTime { get; set; }

        /// <summary>
        /// 设备更换时间
        /// </summary>
        public string replaceTime { get; set; }

        /// <summary>
        /// 控制箱尺寸
        /// </summary>
        public string wh { get; set; }
        /// <summary>
        /// 经销商电话
        /// </summary>
        public string whPhone { get; set; }

        /// <summary>
        /// 经销商
        /// </summary>
        public string whNx { get; set; }

        /// <summary>
        /// 安装备注
        /// </summary>
        public string whRemark { get; set; }


        public string deviceId { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference-typed properties such as region and
        /// emergencyEvent are shared with the original. The cast throws InvalidCastException when T
        /// does not fit this object's type.
        /// </summary>
        public T Clone<T>()
        {
            return (T)MemberwiseClone();
        }

        public byte communicationMode { get; set; } = 0;

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected static string escapeSql(string value)
        {
            // Doubling each single quote lets the value sit inside a '...' SQL literal, e.g. a'b
            // becomes a''b. Null stays null, which string.Format writes as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
	}

    /// <summary>
    /// 设备类
    /// </summary>
    public class Device : DeviceBasic
    {
        /// <summary>
        /// Stays DateTime.MinValue until IsOnline is first set to true.
        /// </summary>
        public DateTime lastOnlineTime = DateTime.MinValue;
        public DateTime offLineTime { get; set; }
        /// <summary>
        /// 最新的报警事件
        /// </summary>
        public SysaNiaEvent emergencyEvent { get; set; }

        /// <summary>
        /// 是否有报警事件
        /// </summary>
        public bool haveEmergencyEvent
        {
            get
            {
                return emergencyEvent != null;
            }
        }

        /// <summary>
        /// 设备区域
        /// </summary>
        public ControllerRegion region { get; set; }


        /// <summary>
        /// 设备位置
        /// </summary>
        public Point location { get; set; }

        public double zx, zy, zZoom;

        /// <summary>
        /// Backing field for IsOnline; it also decides what currentStatus reports.
        /// </summary>
        bool _isOnline;

        /// <summary>
        /// 是否是上线状态
        /// </summary>
        public string IsOnlineString
        {
            get
            {
                if (IsOnline)
                    return "-上线";
                else
                    return "-下线";
            }
        }

        /// <summary>
        /// 设备是否在线
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return _isOnline;
            }
            set
            {
                _isOnline = value;
                // Each true assignment moves lastOnlineTime forward. Setting false leaves both it
                // and offLineTime as they were.
                if (value)
                {
                    lastOnlineTime = DateTime.Now;
                }
            }
        }
        protected DeviceCurrentStatus _currentStatus { get; set; }

        /// <summary>
        /// Returns the stored status even when offline, unlike currentStatus.
        /// </summary>
        public DeviceCurrentStatus RealCurrentStatus
        {
            get
            {
                return _currentStatus;
            }
        }
        public virtual DeviceCurrentStatus currentStatus
        {
            get
            {
                // While offline the stored status is hidden behind Off_Line. The setter still
                // stores values, so they reappear once the device is online again.
                if (!IsOnline)
                    return DeviceCurrentStatus.Off_Line;
                return _currentStatus;
            }

            set
            {
                _currentStatus = value;
            }
        }

        public string firmwareVersion { get; set; }
        public string hostVersion { get; set; }

        string _ipAddress;
        public string ipAddress
        {
            get
            {
                // Null or empty gives a fixed placeholder text, so callers such as AddDevice and
                // checkIP see that text instead of an empty value.
                if (string.IsNullOrEmpty(_ipAddress))
                    return "动态IP";
                return _ipAddress;
            }

            set
            {
                _ipAddress = value;
            }
        }

        /// <summary>
        /// 版本解析
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public string parseVersion(string src)
        {
            string s = "获取失败";
            if (string.IsNullOrEmpty(src))
                return s;
            else
            {
                src = src.PadLeft(4, '0');
                if (src.Length < 4)
                    src = src.PadRight(4, '0');
                StringBuilder sb = new StringBuilder();
                sb.Append(src[0]);
                sb.Append(".");
                sb.Append(src[1]);
                sb.Append(".");
                sb.Append(src[2]);
                sb.Append(".");
                sb.Append(src[3]);
                s = sb.ToString();
                return s;
            }
        }

        /// <summary>
        /// 增加设备到服务器
        /// </summary>
        /// <returns></returns>
        public virtual bool AddDevice()
        {
            // deviceId goes in unquoted as its "0x..." text, while name and address are escaped
            // into quoted literals. ai receives reginID, which is 0 when no region is set. The
            // result is whatever SQLManagement reports.
            bool flag = SQLManagement.SendWithNoReceipt(string.Format("insert into device(did,dt,dnm,ai,ip,port) values({0},{1},'{2}',{3},'{4}',{5})", deviceId, (byte)deviceType, escapeSql(deviceName), reginID, escapeSql(ipAddress), port), 30000);
            return flag;
        }

        /// <summary>
        /// 检查设备ID
        /// </summary>
        /// <returns></returns>
        public string checkDevNo()
        {
            // Returns String.Empty when devNo has text and an error message otherwise.
            if (String.IsNullOrWhiteSpace(devNo))
            {
                return "控制器ID不能为空";
            }
            return String.Empty;
        }

        /// <summary>
        /// 检查IP
        /// </summary>
        /// <returns></returns>
        public string checkIP()
        {
            // The ipAddress getter replaces null or empty with its placeholder text, so those
            // cases reach RegexPlus.checkIP with that text rather than this branch.
            if (String.IsNullOrWhiteSpace(ipAddress))
            {
                return "IP不能为空";
            }
            else
                if (!RegexPlus.checkIP(ipAddress))
            {
                return "Ip格式不正确";
            }
            return String.Empty;
        }


        /// <summary>
        /// 设备区域id
        /// </summary>
        public int reginID
        {
            get
            {
                // 0 stands for no region and is the value updateRegion compares against.
                if (region != null)
                    return region.sid;
                return 0;
            }
        }

        /// <summary>
        /// 更新设备区域
        /// </summary>
        /// <param name="region"></param>
        /// <returns></returns>
        public bool updateRegion(ControllerRegion region)
        {
            // A null region maps to id 0. When the id matches reginID, nothing is sent and true is
            // returned. Otherwise the ai column is updated and this.region is replaced only if the
            // update succeeds, so a failed write keeps the old region.
            int id = 0;
            if (region != null)
                id = region.sid;
            if (id != reginID)
            {
                bool flag = SQLManagement.SendWithNoReceipt(String.Format("update device set ai={0} where di={1}", id, sid), 30000);
                if (flag)
                    this.region = region;
                return flag;
            }
            else
                return true;
        }


        /// <summary>
        /// 更新设备位置
        /// </summary>
        /// <returns></returns>
        public bool updateLocation()
        {
            if (location != null)
            {
                // Writes X and Y to the kx and ky columns of the row whose di equals sid.
                return SQLManagement.SendWithNoReceipt(String.Format("update device set kx={0},ky={1} where di={2}", location.X, location.Y, sid), 30000);
            }
            return false;
        }

        public bool updateLat_Lng()
        {
            // Saves the zx, zy and zZoom fields as they stand; nothing in this class sets them.
            return SQLManagement.SendWithNoReceipt(String.Format("update device set zx={0},zy={1}, zzoom={2} where di={3}", zx, zy, zZoom, sid), 30000);
        }

        /// <summary>
        /// 是否包含这个设备
        /// </summary>
        /// <returns></returns>
        /// <param name="did"></param>
        public bool ContainThisController(long did)
        {
            // did is written as a plain number, so this takes the numeric id, not the "0x" text of
            // deviceId. True when at least one row matches; a null table counts as not found.
            DataTable dt = SQLManagement.SendWithReceipt(String.Format("select * from device where did={0}", did), 30000);
            if (dt != null && dt.Rows.Count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// 是否包含这个IP
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public bool ContainThisControllerIP(String ip)
        {
            // Same existence check on the ip column, with the address escaped.
            DataTable dt = SQLManagement.SendWithReceipt(String.Format("select * from device where ip='{0}'", escapeSql(ip)), 30000);
            if (dt != null && dt.Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 修改设备名称
        /// </summary>
        /// <returns></returns>
        public bool updateName()
        {
            return SQLManagement.SendWithNoReceipt(String.Format("update device set dnm='{0}' where di={1}", escapeSql(deviceName), sid), 30000);
        }


        /// <summary>
        /// 修改设备IP
        /// </summary>
        /// <returns></returns>
        public bool updateIp()
        {
            // DI is compared with sid written as a quoted string.
            return SQLManagement.SendWithNoReceipt(String.Format("UPDATE DEVICE a SET a.IP = '{0}' WHERE a.DI = '{1}'", escapeSql(ipAddress), sid), 30000);
        }



        /// <summary>
        /// 删除设备
        /// </summary>
        public bool delete()
        {
            // Removes the row whose di equals sid.
            return SQLManagement.SendWithNoReceipt("delete from device where di=" + sid, 30000);
        }

        /// <summary>
        /// 检查设备名称是否可以
        /// </summary>
        /// <returns></returns>
        public string checkDeviceName()
        {
            // Unlike the other check methods, this returns null rather than an empty string when
            // the name is valid. Checks run in order: empty name, then
            // RegexPlus.checkRegularLetters, then a 30-byte limit. The byte size per character
            // under Encoding.Default depends on the runtime, so 31 ASCII letters fail and
            // multibyte characters reach the limit sooner.
            string result = null;
            if (String.IsNullOrEmpty(deviceName))
                result = "控制器名称不能为空";
            else
            {
                if (!RegexPlus.checkRegularLetters(deviceName))
                {
                    result = "控制器名称" + CommonHandler.RegularLettersError;
                    return result;
                }
                if (Encoding.Default.GetByteCount(deviceName) > 30)
                    result = "控制器名称长度过长";
            }
            return result;
        }

        /// <summary>
        /// 解除当前控制器的事件
        /// </summary>
        /// <returns></returns>
        public bool confrimEvent()
        {
            // Deletes every confirmEvent row for this device's sid.
            return SQLManagement.SendWithNoReceipt(String.Format("delete from confirmEvent where di={0}", sid), 30000);
        }

        protected string tablename
        {
            get
            {
                // Builds "H" plus the local date as a four-digit year, two-digit month and
                // two-digit day, so month 3 is written "03"; the name changes at midnight.
                return String.Format("H{0}{1}{2}", DateTime.Now.Year.ToString().PadLeft(4, '0'), DateTime.Now.Month.ToString().PadLeft(2, '0'), DateTime.Now.Day.ToString().PadLeft(2, '0'));
            }
        }

        /// <summary>
        /// 加载统计界面最后一个事件
        /// </summary>
        /// <returns></returns>
        public virtual Event.Event getLastStatusEvent()
        {
            // The base version has no event to return; callers must handle null.
            return null;
        }

        /// <summary>
        /// 向服务器发送远程控制命令
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual bool sendRemoteCommand(RemoteControlType type)
        {
            // The control type travels in parm1; the tunnel overloads below also set parm2.
            CmdInfo info = new CmdInfo();
            info.device = this;
            info.cmdType = CmdType.RemoteCmd;
            info.parm1 = (byte)type;
            return info.excuteCmd();
        }

        /// <summary>
        /// 向服务器发送远程控制命令
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual bool sendRemoteCommand(RemoteControlType type, int tunnel)
        {
            CmdInfo info = new CmdInfo();
            info.device = this;
            info.cmdType = CmdType.RemoteCmd;
            info.parm1 = (byte)type;
            // The tunnel is cast to byte, so only values 0 to 255 pass through unchanged.
            info.parm2 = (byte)tunnel;
            return info.excuteCmd();
        }

        /// <summary>
        /// 向服务器发送远程控制命令
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual bool sendRemoteCommand(RemoteControlType type, int tunnel, int tunnelIndex)
        {
            CmdInfo info = new CmdInfo();
            info.device = this;
            info.cmdType = CmdType.RemoteCmd;
            info.parm1 = (byte)type;
            info.parm2 = (byte)tunnel;
            return info.excuteCmd();
        }

        /// <summary>
        /// 控制箱端更改时间
        /// </summary>
        /// <returns></returns>
        public bool changeTime()
        {
            // Placeholder {0} is sid and appears only in the WHERE clause. Blank dates are stored
            // as 0, which fillData skips on reload. A non-blank date must parse with
            // DateTime.Parse or the call throws before any SQL is sent.
            return SQLManagement.SendWithNoReceipt(string.Format("update device set wh='{1}',whnx='{2}',whphone='{3}',whremark='{4}',addTime={5},updateTime={6} where di={0}",
                sid, escapeSql(wh), escapeSql(whNx), escapeSql(whPhone), escapeSql(whRemark), string.IsNullOrWhiteSpace(addTime) ? 0 : CommonHandler.DateTimeTolong(DateTime.Parse(addTime)), string.IsNullOrWhiteSpace(replaceTime) ? 0 : CommonHandler.DateTimeTolong(DateTime.Parse(replaceTime))), 30000);
        }
    }
}
