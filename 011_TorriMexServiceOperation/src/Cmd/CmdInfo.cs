/*
 * Represents one remote command sent to a device: fillData reads it from a cht table row,
 * excuteCmd inserts a new row for it, and cmdDetail renders a readable description. When the
 * target is an HYCabinDevice or YKCabinDevice, that device produces the description. Otherwise the
 * command type picks a parser that interprets the six byte parameters. Some remote output codes
 * take their labels from an editable expand.info file in the configuration folder, and door names
 * are localised through DicManagement.
 */
using DalsaVo;
using DalsaVo.Log;
using DalsaVo.Serializ;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using System;
using System.Data;
using System.IO;

namespace TorriMex.ServiceOperation.Cmd
{
    /// <summary>
    /// 命令信息
    /// </summary>
    public class CmdInfo : IFillData
    {
        private const string fileName = "expand.info";
        /// <summary>
        /// 目标设备
        /// </summary>
        public Device.Device device { get; set; }
        /// <summary>
        /// 命令类型
        /// </summary>
        public CmdType cmdType { get; set; }

        /// <summary>
        /// 命令类型
        /// </summary>
        public string cmdTypeStr { get { return EnumToString.GetName(cmdType); } }

        /// <summary>
        /// 参数1
        /// </summary>
        public byte parm1 { get; set; }

        /// <summary>
        /// 参数2
        /// </summary>
        public byte parm2 { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string sender { get; set; }
        /// <summary>
        /// 参数3
        /// </summary>
        public byte parm3 { get; set; }
        /// <summary>
        /// 参数4
        /// </summary>
        public byte parm4 { get; set; }
        /// <summary>
        /// 参数5
        /// </summary>
        public byte parm5 { get; set; }
        /// <summary>
        /// 参数6
        /// </summary>
        public byte parm6 { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public AckType ack { get; set; }
    
        /// <summary>
        /// 状态
        /// </summary>
        public string ackStr { get { return EnumToString.GetName(ack); } }
        /// <summary>
        /// 命令操作时间
        /// </summary>
        public DateTime cmdTime { get; set; }
     
        /// <summary>
        /// 返回命令的详细描述
        /// </summary>
        public string cmdDetail { get { return parseCmdDetail(); } }

        /// <summary>
        /// 解析命令内容
        /// </summary>
        /// <returns>命令中文解释</returns>
        private string parseCmdDetail()
        {
            // Cabin devices describe their own commands, so the type-based parsing below runs only
            // for other devices or when device is null.
            if (device != null && device is HYCabinDevice)
                return (device as HYCabinDevice).getCmdInfo(this);

            if (device != null && device is YKCabinDevice)
                return (device as YKCabinDevice).getCmdInfo(this);

            string strRes = "";
            // Command types without a case here produce an empty description.
            switch (cmdType)
            {
                case CmdType.ParameterCmd:
                    strRes = parseParameterCmd();
                    break;

                case CmdType.OutputCmd:
                    strRes = parseOutputCmd();
                    break;

                case CmdType.RemoteCmd:
                    strRes = parseRemoteCmd();
                    break;
                case CmdType.AccessOutputCmd:
                    // For AccessOutputCmd, parm1 is read as a RemoteOutPutControlType and its
                    // display name is returned.
                    strRes = EnumToString.GetName((RemoteOutPutControlType)parm1);
                    break;
            }

            return strRes;
        }

        /// <summary>
        /// 解析上传录音命令
        /// </summary>
        /// <returns></returns>
        private string parseUploadVoiceCmd()
        {
            return "";
        }
        /// <summary>
        /// 解析远程控制输出命令
        /// </summary>
        /// <returns>命令中文解释</returns>
        private string parseOutputCmd()
        {
            string strRes = "";
            // parm1 equal to 1 means automatic control and skips the other flags. Otherwise parm2,
            // parm3 and parm4 each add a phrase when equal to 1; for example, parm2=1 and parm4=1
            // give two phrases.
            if (parm1 == 1)
                return "设备自动控制 ";

            if (parm2 == 1)
                strRes += "打开广告设备 ";
            if (parm3 == 1)
                strRes += "打开照明设备 ";
            if (parm4 == 1)
                strRes += "打开通风设备 ";
            // The all-off text appears only when parm1 through parm4 are all 0. If parm1 is above
            // 1 and no flag is set, the result is empty.
            if (parm1 == 0 && parm2 == 0 && parm3 == 0 && parm4 == 0)
                strRes += "远程所有设备关闭";

            return strRes;
        }

        /// <summary>
        /// 解析设备参数设置命令
        /// </summary>
        /// <returns>命令中文解释</returns>
        private string parseParameterCmd()
        {
            string strRes = "";

            strRes += "夜晚模式起始时间：" + parm1 + ":00\n";
            strRes += "夜晚模式结束时间：" + parm2 + ":00\n";

            strRes += "特殊情况开锁时间：";
            // parm3 packs the special unlock time and the voice prompt. A value of 10 or more
            // means voice on with (parm3 - 10) minutes, and below 10 means voice off with parm3
            // minutes; a remaining value of 0 means 30 seconds. For example, 13 gives 3 minutes
            // with voice on, and 2 gives 2 minutes with voice off.
            if (parm3 >= 10)
            {
                if (parm3 == 10)
                {
                    strRes += "30秒";
                }
                else
                    strRes += (parm3 - 10) + "分  ";

                strRes += "  语音提示开\n";

            }
            else {
                if (parm3 == 0)
                {
                    strRes += "30秒";
                }
                else
                    strRes += parm3 + "分  ";

                strRes += "  语音提示关\n";
            }

            strRes += "最长占用时间：";
            // parm5 is the maximum occupancy in minutes, where 0 means no limit. parm4, appended
            // last, is the lock release time in seconds.
            if (parm5 == 0)
                strRes += "无限制\n";
            else
                strRes += parm5 + "分钟\n";
            strRes += "电磁锁开锁时间：" + parm4 + "秒";
            return strRes;
        }

        /// <summary>
        /// Resolved on each access from ApplicationFilePath.configPath and the expand.info name.
        /// </summary>
        private string filePath { get { return Path.Combine(ApplicationFilePath.configPath, fileName); } }
        /// <summary>
        /// 获取可编辑的命令内容
        /// </summary>
        /// <returns></returns>
        private string getEditableCommandString()
        {
            // The file is read and deserialised on every call, so each cmdDetail access for these
            // codes reflects the current file content.
            var serializ = new SerializObject();
            CabinDeviceExtendInfo extendInfo = null;
            if (File.Exists(filePath))
            {
                extendInfo = serializ.DeSerialize<CabinDeviceExtendInfo>(filePath);
            }

            // A missing file or a null deserialisation result falls back to initDefault values, so
            // the label lookup below always has an object to read.
            if (extendInfo == null)
            {
                //初始化默认数据
                extendInfo = new CabinDeviceExtendInfo();
                extendInfo.initDefault();
            }

            // parm1 is read as a RemoteControlType. Each open or close case returns its configured
            // label, and Reset or any unlisted value yields an empty string.
            switch ((RemoteControlType)this.parm1)
            {
                case RemoteControlType.Output2Open:
                    return extendInfo.Output2InName;
                case RemoteControlType.Output2Close:
                    return extendInfo.Output2OutName;
                case RemoteControlType.Output3Open:
                    return extendInfo.Output3InName;
                case RemoteControlType.Output3Close:
                    return extendInfo.Output3OutName;
                case RemoteControlType.Output4Open:
                    return extendInfo.Output4InName;
                case RemoteControlType.Output4Close:
                    return extendInfo.Output4OutName;
                case RemoteControlType.OpenExtinguisher:
                    return extendInfo.Output2OpenExtinguisherName;
                case RemoteControlType.Reset:
                    break;
                default:
                    break;
            }

            return string.Empty;

        }

        /// <summary>
        /// 解析远程控制指令
        /// </summary>
        /// <returns>命令中文解释</returns>
        private string parseRemoteCmd()
        {
            //关断输出相关指令使用可编辑的指令
            if ((parm1 >= 11 && parm1 <= 14)
                || parm1 == 3
                || parm1 == 4 || parm1 == 16)
            {
                // parm1 values 3, 4, 11 to 14 and 16 take their text from the editable labels.
                return getEditableCommandString();
            }
            else
            {
                var accessDevice = device as AccessDevice;
                var strRes = "";

                // On a SmartIC access device, four codes are named after the dictionary entry for
                // the second cash room door. Other codes leave strRes empty and fall through to
                // the next step.
                if (accessDevice != null && accessDevice.SmartIC)
                {
                    switch ((RemoteControlType)parm1)
                    {
                        case RemoteControlType.OpenDoorA:
                            strRes = DicManagement.Instance.getName("加钞间门2") + "远程开锁";
                            break;
                        case RemoteControlType.TailEmergencyOpen:
                            strRes = DicManagement.Instance.getName("加钞间门2") + "常开";
                            break;
                        case RemoteControlType.TailEmergencyClose:
                            strRes = DicManagement.Instance.getName("加钞间门2") + "锁闭"; break;
                        case RemoteControlType.TailReset:
                            strRes = DicManagement.Instance.getName("加钞间门2") + "复位"; break;
                    }
                }

                if (String.IsNullOrWhiteSpace(strRes))
                {
                    // On a FourGAccessDevice, codes 0x20 to 0x22 are roller-door commands whose
                    // door is chosen by parm2: 7 is A, 8 is B, 9 is C, and any other value is D.
                    if (accessDevice is FourGAccessDevice && parm1 >= 0x20 && parm1 <= 0x22)
                    {
                        if (this.parm2 == 0x7)
                        {
                            return DicManagement.Instance.getName("A卷帘门") + EnumToString.GetName((RemoteControlType)this.parm1);
                        }
                        else if (this.parm2 == 0x8)
                        {
                            return DicManagement.Instance.getName("B卷帘门") + EnumToString.GetName((RemoteControlType)this.parm1);
                        }
                        else if (this.parm2 == 0x9)
                        {
                            return DicManagement.Instance.getName("C卷帘门") + EnumToString.GetName((RemoteControlType)this.parm1);
                        }
                        else
                        {
                            return DicManagement.Instance.getName("D卷帘门") + EnumToString.GetName((RemoteControlType)this.parm1);
                        }
                    }
                    else
                    {
                        // Other codes use the enum display name. Only the first of the three cash
                        // room door placeholders found is replaced with its dictionary name.
                        var rt = EnumToString.GetName((RemoteControlType)this.parm1);
                        if (rt.Contains("加钞间门1"))
                            rt = rt.Replace("加钞间门1", DicManagement.Instance.getName("加钞间门1"));
                        else if (rt.Contains("加钞间门2"))
                            rt = rt.Replace("加钞间门2", DicManagement.Instance.getName("加钞间门2"));
                        else if (rt.Contains("加钞间门3"))
                            rt = rt.Replace("加钞间门3", DicManagement.Instance.getName("加钞间门3"));
                        return rt;
                    }
                }
                else
                    return strRes;
            }
        }



        /// <summary>
        /// 执行命令
        /// </summary>
        /// <returns></returns>
        public bool excuteCmd()
        {

            // A null device returns false before anything is sent and before the special user name
            // is reset.
            if (device == null)
                return false;

            // A non-blank sepcialRemoteUsername overrides the logged-in name for this one command.
            // It is cleared after the insert whether or not the insert succeeded.
            string userName = EnvironmentInfo.username;
            if (!string.IsNullOrWhiteSpace(EnvironmentInfo.sepcialRemoteUsername))
            {
                userName = EnvironmentInfo.sepcialRemoteUsername;
            }

            // The format slots are out of order: {8} is the user name with single quotes doubled,
            // and {9} is the current time as converted by CommonHandler.DateTimeTolong. ack is not
            // written.
            string cmd = string.Format("insert into cht(di,unm,ct,cp1,cp2,cp3,cp4,cp5,cp6,etm) values({0},'{8}',{1},{2},{3},{4},{5},{6},{7},{9})",
                    this.device.sid, (int)this.cmdType, parm1, parm2, parm3, parm4, parm5, parm6, (userName ?? "").Replace("'", "''"),CommonHandler.DateTimeTolong(DateTime.Now));

            bool bRes = SQLManagement.SendWithNoReceipt(cmd);

            EnvironmentInfo.sepcialRemoteUsername = "";

            return bRes;
        }

        public void fillData(DataRow row)
        {
            // ct must be present and fit in a byte, or byte.Parse throws. The cp and ACK columns
            // are applied only when non-empty, so blank cells leave the previous values.
            this.cmdType = (CmdType)byte.Parse(row["ct"].ToString());
            sender = row["unm"].ToString();
            if (!string.IsNullOrEmpty(row["cp1"].ToString()))
                this.parm1 = byte.Parse(row["cp1"].ToString());
            if (!string.IsNullOrEmpty(row["cp2"].ToString()))
                this.parm2 = byte.Parse(row["cp2"].ToString());
            if (!string.IsNullOrEmpty(row["cp3"].ToString()))
                this.parm3 = byte.Parse(row["cp3"].ToString());
            if (!string.IsNullOrEmpty(row["cp4"].ToString()))
                this.parm4 = byte.Parse(row["cp4"].ToString());
            if (!string.IsNullOrEmpty(row["cp5"].ToString()))
                this.parm5 = byte.Parse(row["cp5"].ToString());
            if (!string.IsNullOrEmpty(row["cp6"].ToString()))
                this.parm6 = byte.Parse(row["cp6"].ToString());
            if (!string.IsNullOrEmpty(row["ACK"].ToString()))
                ack = (AckType)byte.Parse(row["ACK"].ToString());
            try
            {
                // etm is parsed as a long and formatted as hexadecimal text before conversion; for
                // example, 255 becomes FF. Any failure in parsing or conversion sets cmdTime to
                // DateTime.MinValue.
                cmdTime = CommonHandler.longToDateTime(long.Parse(row["etm"].ToString()).ToString("X"));
            }
            catch
            {
                cmdTime = DateTime.MinValue;
            }
        }
    }
}
