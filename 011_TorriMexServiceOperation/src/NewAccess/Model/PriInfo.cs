/*
 * Holds one person's right on one access channel and converts it between a TUNNEL_PRI query row
 * and a 64-byte local record. fillData reads a row joined with employee, channel, schedule and
 * holiday columns and builds those objects from the same row. fillBytes and toBytes map the fixed
 * byte layout, with 255 meaning no schedule or holiday slot. add and edit share parms(), and a
 * missing schedule or holiday is written as a SQL null.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.NewAccess.Constant;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    /// <summary>
    /// 人员在一个门（通道）上的权限，存于TUNNEL_PRI；本地记录64字节：
    /// 标志0xA2，卡号与指纹校验值各4字节（大端，合为idString），有效期6字节（十六进制数字yyMMddHHmmss，全FF为永久），
    /// 验证方式、开锁方式、排班索引、节假日索引、管理员、组合各1字节，密码4字节（数字后补F），姓名32字节，末4字节校验。
    /// </summary>
    public class PriInfo : IFillData<PriInfo>, IConvertLocalBytes
    {
        public PriInfo()
        {
            // -1 means no local slot; 255 for both indexes means no schedule or holiday, the same
            // value the setters use for null.
            localIndex = -1;
            holidayIndex = 255;
            ScheduleIndex = 255;
            // MinValue stands for no expiry in every conversion below.
            expirationDate = DateTime.MinValue;
        }

        public int id { get; set; }
        public int wi { get; set; }
        public Employee employee { get; set; }
        public string name { get; set; }
        public int tunnelId { get; set; }
        public AccessTunnel tunnel { get; set; }
        public uint cardNo { get; set; }
        public uint fingerCrc { get; set; }
        public string password { get; set; }
        public int adminNumber { get; set; }
        public bool isCombo { get; set; }
        public byte verifyType { get; set; }
        public byte unlockType { get; set; }
        public DateTime expirationDate { get; set; }
        public int schudeleId { get; set; }
        public int holidayId { get; set; }
        public byte ScheduleIndex { get; set; }
        public byte holidayIndex { get; set; }
        public int localIndex { get; set; }
        public string createDate { get; private set; }
        public string upDate { get; private set; }

        private ScheduleInfo _scheduInfo;
        public ScheduleInfo scheduInfo
        {
            get { return _scheduInfo; }
            set
            {
                _scheduInfo = value;
                // Keeps the byte index in step with the object; null sets 255.
                ScheduleIndex = value != null ? (byte)value.localIndex : (byte)255;
            }
        }

        private HolidayInfo _holidayInfo;
        public HolidayInfo holidayInfo
        {
            get { return _holidayInfo; }
            set
            {
                _holidayInfo = value;
                holidayIndex = value != null ? (byte)value.localIndex : (byte)255;
            }
        }

        public string idString
        {
            // Gives 16 hex characters, for example card 0x12AB with crc 0 becomes
            // "000012AB00000000".
            get { return cardNo.ToString("X8") + fingerCrc.ToString("X8"); }
        }

        public string fingerInfo
        {
            get { return fingerCrc != 0 ? "已采集" : "未采集"; }
        }

        public string expireateString
        {
            get { return expirationDate == DateTime.MinValue ? "永久有效" : expirationDate.ToString("yyyy-MM-dd HH:mm"); }
        }

        public string comboString
        {
            get { return isCombo ? "是" : "否"; }
        }

        public string UnlockTypeString
        {
            get { return ((UnlockType)unlockType).GetName(); }
        }

        public string VerifyTypeString
        {
            get { return ((NewVerifyType)verifyType).GetName(); }
        }

        public string paswordInfo
        {
            get { return string.IsNullOrEmpty(password) ? "未设置" : "已设置"; }
        }

        public string adminNumberStr
        {
            get { return adminNumber > 0 ? "是" : "否"; }
        }

        /// <summary>
        /// Returns an empty string when the password is blank or passes; otherwise returns the
        /// first failing message, with the length check run before the digits-only check.
        /// </summary>
        public string checkPassword()
        {
            if (!string.IsNullOrWhiteSpace(password))
            {
                if (CommonHandler.checkLetterLength(password, 8))
                {
                    return "密码" + CommonHandler.LettersLengthEroor;
                }
                if (!RegexPlus.checkNumericOnly(password))
                {
                    return "密码" + CommonHandler.NumericOnlyError;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 0 in the column gives an empty string; other values are converted through their
        /// hexadecimal text.
        /// </summary>
        private static string timeString(DataRow row, string column)
        {
            long time = (long)row.ulongValue(column);
            return time > 0 ? CommonHandler.longToDateTime(time.ToString("X")).ToString(CommonHandler.standerTime) : string.Empty;
        }

        public void fillData(DataRow row)
        {
            id = row.intValue("PRI_ID");
            tunnelId = row.intValue("TUNNEL_ID");
            isCombo = row.intValue("ISCOMBO") > 0;
            verifyType = row.byteValue("VERIFY_TYPE");
            unlockType = row.byteValue("UNLOCK_TYPE");
            password = row.stringValue("PWD");
            adminNumber = row.intValue("ADMIN_NUMBER");
            long expiration = (long)row.ulongValue("EXPIRATION_DATE");
            expirationDate = expiration > 0 ? CommonHandler.longToDateTime(expiration.ToString("X")) : DateTime.MinValue;
            createDate = timeString(row, "CREATE_TIME");
            upDate = timeString(row, "UPDATE_TIME");

            // The employee, channel, schedule and holiday objects are all filled from this same
            // joined row.
            employee = new Employee();
            employee.fillData(row);
            wi = employee.sid;
            name = employee.name;
            cardNo = employee.newCardId;
            fingerCrc = employee.newFingerId;

            tunnel = new AccessTunnel();
            tunnel.fillData(row);

            schudeleId = row.intValue("TUNNEL_SCHEDULE_ID");
            if (schudeleId > 0)
            {
                // Assigning through the property sets ScheduleIndex from the new object before its
                // fillData runs.
                scheduInfo = new ScheduleInfo();
                scheduInfo.fillData(row);
            }
            holidayId = row.intValue("TUNNEL_HOLIDAY_ID");
            if (holidayId > 0)
            {
                holidayInfo = new HolidayInfo();
                holidayInfo.fillData(row);
            }
        }

        public void fillBytes(int sid, byte[] data)
        {
            localIndex = sid;
            // Card and finger values are big-endian 4-byte numbers at offsets 1 and 5.
            cardNo = BitConverterExtend.ToUInt32_ByNetworkBytes(data, 1);
            fingerCrc = BitConverterExtend.ToUInt32_ByNetworkBytes(data, 5);
            // Six bytes from offset 9 as hex text yyMMddHHmmss; all FF or all 00 means permanent,
            // otherwise "20" is added in front to give a four-digit year.
            string expiration = TextUtils.ByteArrayToHexString(data, 6, 9);
            if ("FFFFFFFFFFFF".Equals(expiration) || "000000000000".Equals(expiration))
                expirationDate = DateTime.MinValue;
            else
                expirationDate = CommonHandler.longToDateTime("20" + expiration);
            verifyType = data[15];
            unlockType = data[16];
            ScheduleIndex = data[17];
            holidayIndex = data[18];
            adminNumber = data[19];
            isCombo = data[20] > 0;
            // Four bytes from offset 21 as hex text, with the padding F removed, so 12 34 FF FF
            // gives "1234".
            password = TextUtils.ByteArrayToHexString(data, 4, 21).TrimEnd('F');
            // Up to 32 bytes from offset 25 in the system default encoding, with trailing zero
            // bytes removed.
            name = Encoding.Default.GetString(data, 25, 32).TrimEnd('\0');
        }

        public byte[] toBytes()
        {
            byte[] data = new byte[64];
            data[0] = ValidByte.Pri;
            TextUtils.fillBytes(data, 1, 4, (long)cardNo);
            TextUtils.fillBytes(data, 5, 4, (long)fingerCrc);
            // Permanent is written as all FF, the value fillBytes treats as no expiry.
            string expiration = expirationDate == DateTime.MinValue ? "FFFFFFFFFFFF" : expirationDate.ToString("yyMMddHHmmss");
            Array.Copy(TextUtils.HexStringToBytes(expiration), 0, data, 9, 6);
            data[15] = verifyType;
            data[16] = unlockType;
            data[17] = ScheduleIndex;
            data[18] = holidayIndex;
            data[19] = (byte)adminNumber;
            data[20] = (byte)(isCombo ? 1 : 0);
            // The password is padded with F to 8 hex digits, so "1234" is stored as 12 34 FF FF.
            Array.Copy(TextUtils.HexStringToBytes((password ?? "").PadRight(8, 'F')), 0, data, 21, 4);
            byte[] nameBytes = Encoding.Default.GetBytes(name ?? "");
            // Names longer than 32 encoded bytes are cut off; shorter ones leave zero bytes, which
            // fillBytes trims.
            Array.Copy(nameBytes, 0, data, 25, Math.Min(nameBytes.Length, 32));
            // Runs last so the checksum covers every field written above.
            CRC32.fillCheckSum(data);
            return data;
        }

        private Dictionary<string, string> parms()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("ISCOMBO", isCombo ? "1" : "0");
            dic.Add("VERIFY_TYPE", verifyType.ToString());
            dic.Add("UNLOCK_TYPE", unlockType.ToString());
            dic.Add("PWD", password ?? "");
            dic.Add("ADMIN_NUMBER", adminNumber.ToString());
            dic.Add("EXPIRATION_DATE", expirationDate == DateTime.MinValue ? "0" : CommonHandler.DateTimeTolong(expirationDate).ToString());
            // UPDATE_TIME is always the current time; add copies it into CREATE_TIME.
            dic.Add("UPDATE_TIME", CommonHandler.DateTimeTolong(DateTime.Now).ToString());
            // A schedule or holiday whose name is "无" is left out just like null, so it is stored
            // as SQL null.
            if (scheduInfo != null && !"无".Equals(scheduInfo.name))
                dic.Add("TUNNEL_SCHEDULE_ID", scheduInfo.id.ToString());
            if (holidayInfo != null && !"无".Equals(holidayInfo.name))
                dic.Add("TUNNEL_HOLIDAY_ID", holidayInfo.id.ToString());
            return dic;
        }

        private static string parmOrNull(Dictionary<string, string> dic, string name)
        {
            // Puts either the parameter reference or the literal null into the SQL text, so the
            // column is null when the key is absent.
            return dic.ContainsKey(name) ? ":" + name : "null";
        }

        public bool add()
        {
            Dictionary<string, string> dic = parms();
            dic.Add("wi", wi.ToString());
            dic.Add("TUNNEL_ID", tunnelId.ToString());
            dic.Add("CREATE_TIME", dic["UPDATE_TIME"]);
            return SQLManagement.SendWithNoReceipt(string.Format("insert into TUNNEL_PRI(wi,TUNNEL_ID,ISCOMBO,VERIFY_TYPE,UNLOCK_TYPE,PWD,ADMIN_NUMBER,EXPIRATION_DATE,TUNNEL_SCHEDULE_ID,TUNNEL_HOLIDAY_ID,CREATE_TIME,UPDATE_TIME) " +
                "values(:wi,:TUNNEL_ID,:ISCOMBO,:VERIFY_TYPE,:UNLOCK_TYPE,:PWD,:ADMIN_NUMBER,:EXPIRATION_DATE,{0},{1},:CREATE_TIME,:UPDATE_TIME)",
                parmOrNull(dic, "TUNNEL_SCHEDULE_ID"), parmOrNull(dic, "TUNNEL_HOLIDAY_ID")), dic);
        }

        public bool edit()
        {
            Dictionary<string, string> dic = parms();
            dic.Add("PRI_ID", id.ToString());
            // Schedule and holiday columns are always rewritten, so editing with neither set
            // clears them to null.
            return SQLManagement.SendWithNoReceipt(string.Format("update TUNNEL_PRI set ISCOMBO=:ISCOMBO,VERIFY_TYPE=:VERIFY_TYPE,UNLOCK_TYPE=:UNLOCK_TYPE,PWD=:PWD,ADMIN_NUMBER=:ADMIN_NUMBER," +
                "EXPIRATION_DATE=:EXPIRATION_DATE,TUNNEL_SCHEDULE_ID={0},TUNNEL_HOLIDAY_ID={1},UPDATE_TIME=:UPDATE_TIME where PRI_ID=:PRI_ID",
                parmOrNull(dic, "TUNNEL_SCHEDULE_ID"), parmOrNull(dic, "TUNNEL_HOLIDAY_ID")), dic);
        }

        public bool delete()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("PRI_ID", id.ToString());
            return SQLManagement.SendWithNoReceipt("delete from TUNNEL_PRI where PRI_ID=:PRI_ID", dic);
        }
    }
}
