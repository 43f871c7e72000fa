/*
 * Interop value types describing a network video device's time, users, system attributes and
 * network settings, with helpers that turn raw fields into text or a DateTime. Structs are laid
 * out sequentially by default, and each MarshalAs ByValArray SizeConst fixes an inline array
 * length, so field order and sizes must stay as declared for native copies to line up. NET_TIME
 * formats itself from a pattern or converts to DateTime, OPERATION_INFO fills an error template,
 * and the configuration structs decode zero-padded byte buffers into strings. A default instance
 * leaves its arrays null, so the decoding helpers throw on it until the arrays are filled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TorriMex.ServiceOperation.Camera
{
    /// <summary>
    /// Date and time kept as six independent ints with no range checks; only ToDateTime validates
    /// the combination.
    /// </summary>
    public struct NET_TIME
    {
        public int dwYear;
        public int dwMonth;
        public int dwDay;
        public int dwHour;
        public int dwMinute;
        public int dwSecond;
        //时间格式转换函数先只支持这些格式style：yyyy,yy(加“年”“月”“日”后缀等)
        public string ToString(string FormatStyle)
        {
            // Tokens are replaced in a fixed order (year, month as lowercase m, day, hour, minute
            // as uppercase M, second), each by String.Replace on every occurrence. The inserted
            // values are digits only, so a later pass never rewrites an earlier one, but any other
            // text in FormatStyle containing y, m, d, h, M or s is substituted too. Example:
            // hh:MM:ss with hour 4, minute 5, second 6 gives 04:05:06.
            string s = FormatStyle;
            string temp = "";

            // yyyy is tested before yy and y because they are substrings of it, and only one year
            // branch runs. Padding keeps 4 minus length zeros, so year 7 gives 000 plus 7 = 0007;
            // a year of five or more digits hands Remove a negative index and it throws
            // ArgumentOutOfRangeException.
            if (s.IndexOf("yyyy") != -1)
            {
                temp = "0000".Remove(4 - dwYear.ToString().Length) + dwYear.ToString();
                s = s.Replace("yyyy", temp);
            }
            else if (s.IndexOf("yy") != -1)
            {

                // Years longer than two digits keep their last two, so 345 gives 45; shorter ones
                // are zero-padded, so 5 gives 05.
                if (dwYear.ToString().Length > 2)
                {
                    temp = dwYear.ToString().Substring(dwYear.ToString().Length - 2);
                    s = s.Replace("yy", temp);
                }
                else
                {
                    temp = "00".Remove(2 - dwYear.ToString().Length) + dwYear.ToString();
                    s = s.Replace("yy", temp);
                }
            }
            else if (s.IndexOf("y") != -1)
            {
                // A single y inserts the year unpadded.
                temp = dwYear.ToString();
                s = s.Replace("y", temp);
            }

            temp = "";
            // Lowercase m means month and uppercase M means minute; IndexOf and Replace are both
            // case-sensitive here, so neither token matches the other.
            if (s.IndexOf("mm") != -1)
            {
                // Two-digit fields pad the same way: month 3 gives 00.Remove(1) = 0, plus 3 = 03.
                // A value above 99 makes the index negative and Remove throws.
                temp = "00".Remove(2 - dwMonth.ToString().Length) + dwMonth.ToString();
                s = s.Replace("mm", temp);
            }
            else if (s.IndexOf("m") != -1)
            {
                temp = dwMonth.ToString();
                s = s.Replace("m", temp);
            }

            temp = "";
            // Day follows the same pad-or-plain rule, with dd chosen before d.
            if (s.IndexOf("dd") != -1)
            {
                temp = "00".Remove(2 - dwDay.ToString().Length) + dwDay.ToString();
                s = s.Replace("dd", temp);
            }
            else if (s.IndexOf("d") != -1)
            {
                temp = dwDay.ToString();
                s = s.Replace("d", temp);
            }

            temp = "";
            if (s.IndexOf("hh") != -1)
            {
                temp = "00".Remove(2 - dwHour.ToString().Length) + dwHour.ToString();
                s = s.Replace("hh", temp);
            }
            else if (s.IndexOf("h") != -1)
            {
                temp = dwHour.ToString();
                s = s.Replace("h", temp);
            }

            temp = "";
            // Minutes are matched by uppercase M, which the earlier lowercase month pass left
            // untouched.
            if (s.IndexOf("MM") != -1)
            {
                temp = "00".Remove(2 - dwMinute.ToString().Length) + dwMinute.ToString();
                s = s.Replace("MM", temp);
            }
            else if (s.IndexOf("M") != -1)
            {
                temp = dwMinute.ToString();
                s = s.Replace("M", temp);
            }

            temp = "";
            // Seconds come last; a lone s anywhere in the remaining literal text also becomes the
            // seconds value.
            if (s.IndexOf("ss") != -1)
            {
                temp = "00".Remove(2 - dwSecond.ToString().Length) + dwSecond.ToString();
                s = s.Replace("ss", temp);
            }
            else if (s.IndexOf("s") != -1)
            {
                temp = dwSecond.ToString();
                s = s.Replace("s", temp);
            }
            return s;
        }
        //无参数则用默认格式输出

        public override string ToString()
        {
            // Fields are joined without padding, so month 3 and minute 5 appear as -3- and :5,
            // unlike the padded tokens of ToString(FormatStyle).
            return String.Format("{0}-{1}-{2} {3}:{4}:{5}", dwYear, dwMonth, dwDay, dwHour, dwMinute, dwSecond);
        }
        /// <summary>
        /// 转化成DateTime
        /// </summary>
        /// <returns></returns>
        public DateTime ToDateTime()
        {
            // The DateTime constructor throws ArgumentOutOfRangeException for impossible values
            // such as month 13 or day 0. The catch returns the current local time instead, so
            // callers cannot tell a converted time from the fallback.
            try { return new DateTime(dwYear, dwMonth, dwDay, dwHour, dwMinute, dwSecond); }
            catch { return DateTime.Now; }
        }
    }

    /// <summary>
    /// 添加一个获取错误信息的结构
    /// </summary>
    public struct OPERATION_INFO
    {
        public string errCode;//记录错误原因的类型
        public string errMessage;//记录错误原因的信息

        public string ToString(string FormatStyle)
        {
            // An empty pattern falls back to errcode:errmsg!; a null pattern throws at Length.
            string s = FormatStyle;
            if (s.Length == 0)
                s = "errcode:errmsg!";
            // Uppercasing the whole template makes the placeholders case-insensitive but also
            // uppercases every other character in it. The inserted errCode and errMessage keep
            // their own case because they are substituted afterwards, and since errCode goes in
            // first, an ERRMSG inside the code text is replaced by the message as well.
            s = s.ToUpper();
            s = s.Replace("ERRCODE", errCode).Replace("ERRMSG", errMessage);
            return s;
        }

        public override string ToString()
        {

            // Same result as ToString with an empty pattern: errCode E1 and errMessage timeout
            // give E1:timeout!, and a null errCode makes Replace drop the placeholder, giving
            // :timeout!.
            string s = "errcode:errmsg!";
            s = s.ToUpper();
            s = s.Replace("ERRCODE", errCode).Replace("ERRMSG", errMessage);
            return s;
        }
    }
    ////////////////////////////////////////////
    //用户权限结构
    public struct USER_INFO
    {
        public uint dwID; //用户 ID
        public uint dwGroupID; //用户组 ID
        /// <summary>
        /// Each ByValArray SizeConst declares an inline array of exactly that many elements in the
        /// native layout; the constructor allocates the managed arrays at the same lengths.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] passWord;				// 密码
        public uint dwRightNum; //时间范围用户权限定义（硬盘录像机新规格协议用） 0 – 9：GUEST
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public uint[] rights;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] memo;				//  备注
        public uint dwReusable;				//  用户是否可以重用（分配给帐户否）

        /// <summary>
        /// Zeroes every numeric field and allocates name, passWord, rights and memo with 8, 8, 100
        /// and 32 entries, the lengths their SizeConst attributes declare.
        /// </summary>
        public USER_INFO(string st)
        {
            this.dwID = 0;
            this.dwGroupID = 0;
            this.dwRightNum = 0;
            this.dwReusable = 0;
            name = new byte[8];
            passWord = new byte[8];
            this.rights = new uint[100];
            this.memo = new byte[32];
        }
    }
    #region  登陆设备的信息结构
    /// <summary>
    /// 用户组权限信息结构
    /// </summary>
    public struct USER_GROUP_INFO
    {
        public uint dwID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] name;
        public uint dwRightNum; //时间范围用户权限定义（硬盘录像机新规格协议用） 0 – 9：GUEST
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public uint[] rights;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] memo;
        /// <summary>
        /// Same pattern as USER_INFO: zeroed numbers, with arrays of 8, 100 and 32 entries matching
        /// the marshal sizes.
        /// </summary>
        public USER_GROUP_INFO(string strP)
        {
            dwID = 0;
            name = new byte[8];
            dwRightNum = 0;
            rights = new uint[100];
            memo = new byte[32];
        }
    }

    //设备系统属性
    public struct NETDEV_SYSTEM_ATTR_CFG
    {
        public uint dwSize;
        /*系统版本特性*/
        public NET_VERSION_INFO stVersion;
        /*编码模块详细能力集数据结构*/
        public NET_DSP_ENCODECAP stDspEncodeCap;
        /*硬件版本序列号,当byDevType == 13 时，此处为64字节长，并扩展为64字节，
            其用法暂时未定，为保持兼容性使用共同体进行兼容*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public byte[] szDevSerialNo;
        public byte byDevType; /*设备型号*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szDevType;	/*当byDevType == 14时有效，其它情况下保留*/

        /* 8个字节为一个段落 */
        public byte byVideoCaptureNum;   /*视频输入路数*/
        public byte byAudioCaptureNum; /*音频输入路数*/
        public byte byTalkInChanNum;  /*对讲输入路数*/
        public byte byTalkOutChanNum; /*对讲输出路数*/
        public byte byDecodeChanNum;    /*解码路数*/
        public byte byAlarmInNum; /*报警输入路数*/
        public byte byAlarmOutNum;   /*报警输出路数*/
        public byte byNetIONum;      /*网络口数*/

        public byte byUsbIONum; /*usb口个数*/
        public byte byIdeIONum; /*IDE口个数*/
        public byte byComIONum; /*串口个数*/
        /*最大支持LPT口个数，正常情况下使用1个*/
        public byte byLPTIONum;
        public byte byVgaIONum; /*VGA口个数*/
        /*设备支持的最大IDE设备个数*/
        public byte byIdeControlNum;
        /*设备支持的类型 0－无 1－IDE 2－云台*/
        public byte byIdeControlType;
        /*设备支持的能力集，按位与运算结果为1支持；结果为0不支持
    第0位-仅用来回传给控制端作废弃信息判断标志，请不要作为其它判断标志使用
    第1位－表示是手机监控版本（WEB界面上需要多码流显示）
*/
        public byte byCapability;
        /*视频矩阵总监控路数*/
        public byte byMatrixOutNum;
        /*录像覆盖方式，0: 满后覆盖，1: 停止录像 */
        public byte byOverWrite;
        /*录像包长度，以分钟为单位*/
        public byte byRecordLen;
        /*音视频起始通道号,0-127，如果为4则表示音视频通道起始通道号从D4开始，则界面显示通道则从4+1开始显示*/
        public byte byStartChanNo;
        /*设备编号*/
        public ushort wDevNo;

        public byte byVideoStandard;	/*!< 视频制式。0-自动, 1-PAL制式, 2-N制式*/
        public byte byDateFormat;		/*!< 日期格式。0:MMDDYY ， 1:DDMMYY ， 2:YYMMDD */
        public byte byDateSprtr;        /*!< 日期分隔符。	0:.	1:/	2:- */
        public byte byTimeFmt;			/*!< 时间格式。	0-24小时制	1-12小时制*/
        public byte byReserved;			/*!< 保留字段，实现四字节对齐*/

        //获取设备序列号
        public string DevSerialNo()
        {
            // Appends each of the 48 bytes as a decimal number with no separator and no stop at
            // zero bytes, so bytes 1, 23, 0 give 1230, and the result length varies with the byte
            // values.
            string s = "";
            foreach (byte temp in szDevSerialNo)
            {
                s += temp.ToString("D");
            }
            return s;
        }
        //获取设备类型
        public string DevType()
        {
            string s = "";
            // The ToString and int.Parse round trip yields the same number as casting the byte to
            // int. A value matching none of the listed cases leaves s empty.
            switch (int.Parse(byDevType.ToString()))
            {
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_DDNS:
                    s = "DDNS Server";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG4_SH:
                    s = "MPEG4 Shihao Recoder";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG4_ST:
                    s = "MPEG4 Shitong Recoder";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG1_2:
                    s = "MPEG1 Two Channel Recoder";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG1_8:
                    s = "MPEG1 Eight Channel Recoder ";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG4_16:
                    s = "MPEG4 Sixteen Channel Recoder";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG4_8:
                    s = "MPEG4 Eight Channel Recoder";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG4_ST2:
                    s = "MPEG4 Shitong 2th Generation Enhanced Recorder";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG4_SX2:
                    s = "MPEG4 Network Video Server II Generation";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_MPEG4_SX:
                    s = "MPEG4 Shixin 16 Channel Recorder";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_NOT_REAL_TIME:
                    s = "Not Real-Time";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_NOT_REAL_TIME_MACE:
                    s = "Not Real-Time MACE";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_NEW_PROTOCOL:
                    s = "New Standard Configuration Protocal";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_NVS:
                    s = "Network Video Server";
                    break;
                case (int)NETDEV_DEVICE_TYPE.NETDEV_DEV_NONE:
                    s = "None";
                    break;

            }
            return s;
        }
    }

    public struct NET_MAIL_CFG
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.ByValTStr)]
        public byte[] sMailIPAddr;	/*SMTP服务器IP地址 MAX_NAMELEN = 16 */
        public ushort wMailPort;	/*SMTP服务器端口,	缺省值为25*/
        public ushort wReserved;	/*扩展用*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.ByValTStr)]
        public byte[] sSenderAddr;	/*标明是邮件来自于哪个邮箱	MAX_EMAIL_ADDR_LEN = 128 */

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] sUserName;		/*SMTP服务器要求的用户名	MAX_EMAIL_ADDR_LEN=128 */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] sUserPsw;		/*SMTP服务器要求的密码		MAX_EMAIL_ADDR_LEN=128 */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] sDestAddr;	/*接受告警邮箱					MAX_EMAIL_ADDR_LEN=128 */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] sCcAddr;		/*抄送邮箱						MAX_EMAIL_ADDR_LEN=128 */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] sBccAddr;		/*密抄邮箱						MAX_EMAIL_ADDR_LEN=128 */
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] sSubject;		/*邮件标题						MAX_NAME_LEN/2 = 64 */

        /// <summary>
        /// Casts each byte straight to a char, so bytes above 127 become the char with the same
        /// code rather than being decoded as multi-byte text. Zero bytes are skipped instead of
        /// ending the string, so text after an embedded zero is appended too.
        /// </summary>
        public string CcAddr()
        {
            string s = "";
            foreach (byte b in sCcAddr)
            {
                char c = (char)b;
                if (c != '\0')
                {
                    s += c.ToString();
                }
            }
            return s;
        }
        /// <summary>
        /// Same byte-to-char rule as CcAddr, applied to the blind-copy buffer.
        /// </summary>
        public string BccAddr()
        {
            string s = "";
            foreach (byte b in sBccAddr)
            {
                char c = (char)b;
                if (c != '\0')
                {
                    s += c.ToString();
                }
            }
            return s;
        }
        /// <summary>
        /// Same result as the address helpers, written as a byte comparison; a multi-byte encoded
        /// subject comes out as one char per byte.
        /// </summary>
        public string Subject()
        {
            string s = "";
            foreach (byte b in sSubject)
            {
                if (b != 0)
                {
                    s += ((char)b).ToString();
                }
            }
            return s;
        }
    }

    //设备网络参数
    public struct NETDEV_NET_CFG
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] sDevName;		/*设备名称 MACE扩展到16个字符*/

        public ushort wTcpMaxConnectNum;  /*Tcp最大连接数，0-不限*/
        public ushort wTcpPort;			 /*tcp端口，系统缺省值9008*/

        public ushort wUdpPort;			/* Udp端口 */
        public ushort wHttpPort;    /*http 端口*/
        public ushort wHttpsPort;   /*https 端口*/
        public ushort wSslPort; /*ssl port(for secure protocol)*/
        /// <summary>
        /// The native layout holds two NET_ETHERNET entries inline at this position.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public NET_ETHERNET[] stEtherNet;		/*以太网口 */
        public NET_REMOTE_HOST struAlarmHost;	/*Alarm Server中心*/
        public NET_REMOTE_HOST struLogHost;		/*远程日志服务器*/
        public NET_REMOTE_HOST struSmtpHost;	/*SMTP服务器*/
        public NET_REMOTE_HOST struMultiCast;	/*多播组*/
        public NET_REMOTE_HOST struNfs;			/*NFS服务器*/
        public NET_REMOTE_HOST struPppoe;		/*PPPoE服务器*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] sPppoeIP;		/*PPPoE分配IP*/
        public NET_REMOTE_HOST struDdns;		/*DDNS服务*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] sDdnsHostName;  /*(Multi DDNS support)主机域名*/
        public NET_REMOTE_HOST struDns;  /*DNS服务器*/
        /// <summary>
        /// NET_MAIL_CFG is embedded by value, so its own arrays add their full sizes to this
        /// struct's layout.
        /// </summary>
        public NET_MAIL_CFG struMail;  /*临时使用，需要送来回值要进行保存*/

        /// <summary>
        /// Decodes the 16-byte name with the same per-byte rule as NET_MAIL_CFG.CcAddr. A null
        /// sDevName, as in a default instance, throws NullReferenceException in the foreach.
        /// </summary>
        public string DevName()
        {
            string s = "";
            foreach (byte b in sDevName)
            {
                char c = (char)b;
                if (c != '\0')
                {
                    s += c.ToString();
                }
            }
            return s;
        }
    }
    #endregion
}
