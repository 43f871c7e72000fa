/*
 * Models an access time group with four open windows and two unlock modes. It moves these between
 * the TIME_GROUP table and a 32-byte local record. Each time is an int whose hexadecimal digits
 * spell HHmmss. The DateTime properties convert in both directions, the info strings format them
 * for display, and the private times array gives a single ordered view that fillData, fillBytes,
 * toBytes and parms all share. Add, update and delete send SQL through SQLManagement and return
 * its success flag.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Basic;
using TorriMex.ServiceOperation.NewAccess.Constant;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    /// <summary>
    /// 时段：四个开放时间窗，时间以十六进制数字写出HHmmss（0x093000即09:30:00），0xFFFFFF为未设置。
    /// 本地记录32字节：标志0xA3，四组起止各3字节，两个开锁方式，末4字节校验。
    /// </summary>
    public class NewTimeGroup : IFillData<NewTimeGroup>, IConvertLocalBytes
    {
        /// <summary>
        /// Marks an unused time slot, as does 0; timeInfo treats either as empty.
        /// </summary>
        private const int EmptyTime = 0xFFFFFF;

        public NewTimeGroup()
        {
            // -1 means no slot in the local record has been assigned.
            localIndex = -1;
        }

        public int id { get; set; }
        public string name { get; set; }
        public int localIndex { get; set; }

        public int time1Start { get; set; }
        public int time1End { get; set; }
        public int time2Start { get; set; }
        public int time2End { get; set; }
        public int time3Start { get; set; }
        public int time3End { get; set; }
        public int time4Start { get; set; }
        public int time4End { get; set; }

        public UnlockType unlockType1 { get; set; }
        public UnlockType unlockType2 { get; set; }

        /// <summary>
        /// Each DateTime pair converts the hex-digit int on every read or write; nothing extra is
        /// cached.
        /// </summary>
        public DateTime time1S { get { return toDateTime(time1Start); } set { time1Start = toHexTime(value); } }
        public DateTime time1E { get { return toDateTime(time1End); } set { time1End = toHexTime(value); } }
        public DateTime time2S { get { return toDateTime(time2Start); } set { time2Start = toHexTime(value); } }
        public DateTime time2E { get { return toDateTime(time2End); } set { time2End = toHexTime(value); } }
        public DateTime time3S { get { return toDateTime(time3Start); } set { time3Start = toHexTime(value); } }
        public DateTime time3E { get { return toDateTime(time3End); } set { time3End = toHexTime(value); } }
        public DateTime time4S { get { return toDateTime(time4Start); } set { time4Start = toHexTime(value); } }
        public DateTime time4E { get { return toDateTime(time4End); } set { time4End = toHexTime(value); } }

        public string time1Info { get { return timeInfo(time1Start, time1End); } }
        public string time2Info { get { return timeInfo(time2Start, time2End); } }
        public string time3Info { get { return timeInfo(time3Start, time3End); } }
        public string time4Info { get { return timeInfo(time4Start, time4End); } }

        /// <summary>
        /// Joins the non-empty window strings with spaces, so unused windows drop out instead of
        /// leaving gaps.
        /// </summary>
        public string info
        {
            get
            {
                List<string> infos = new List<string>();
                foreach (string item in new[] { time1Info, time2Info, time3Info, time4Info })
                {
                    if (item.Length > 0)
                        infos.Add(item);
                }
                return string.Join(" ", infos);
            }
        }

        /// <summary>
        /// The clock text is parsed as hexadecimal, so 09:30:00 gives "093000" and then 0x093000
        /// (602112 decimal).
        /// </summary>
        private static int toHexTime(DateTime time)
        {
            return int.Parse(time.ToString("HHmmss"), NumberStyles.HexNumber);
        }

        /// <summary>
        /// Reverses toHexTime: 0x093000 becomes "093000" and then today at 09:30:00. Text that is
        /// not a valid clock time, such as "FFFFFF", falls back to today at midnight.
        /// </summary>
        private static DateTime toDateTime(int hexTime)
        {
            DateTime time;
            if (DateTime.TryParseExact(hexTime.ToString("X6"), "HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                return DateTime.Today.Add(time.TimeOfDay);
            return DateTime.Today;
        }

        private static string timeInfo(int start, int end)
        {
            // A window is hidden only when both ends are 0 or 0xFFFFFF; if just one end is set,
            // both ends are shown.
            if ((start == 0 || start == EmptyTime) && (end == 0 || end == EmptyTime))
                return string.Empty;
            return string.Format("{0:HH:mm:ss}-{1:HH:mm:ss}", toDateTime(start), toDateTime(end));
        }

        /// <summary>
        /// Order is start1, end1, start2, end2 and so on; the setter expects at least 8 entries.
        /// </summary>
        private int[] times
        {
            get { return new[] { time1Start, time1End, time2Start, time2End, time3Start, time3End, time4Start, time4End }; }
            set
            {
                time1Start = value[0]; time1End = value[1];
                time2Start = value[2]; time2End = value[3];
                time3Start = value[4]; time3End = value[5];
                time4Start = value[6]; time4End = value[7];
            }
        }

        public void fillData(DataRow row)
        {
            id = row.intValue("TIME_ID");
            name = row.stringValue("TIME_NAME");
            int[] values = new int[8];
            // Column names are built per window, TIME1_START to TIME4_END, into the same order as
            // times.
            for (int i = 0; i < 4; i++)
            {
                values[i * 2] = row.intValue(string.Format("TIME{0}_START", i + 1));
                values[i * 2 + 1] = row.intValue(string.Format("TIME{0}_END", i + 1));
            }
            times = values;
            unlockType1 = (UnlockType)row.intValue("UNLOCK_TYPE1");
            unlockType2 = (UnlockType)row.intValue("UNLOCK_TYPE2");
        }

        /// <summary>
        /// sid is the record's slot index; the name is made 1-based, so slot 0 becomes "时段1".
        /// </summary>
        public void fillBytes(int sid, byte[] data)
        {
            localIndex = sid;
            name = "时段" + (sid + 1);
            int[] values = new int[8];
            for (int i = 0; i < 8; i++)
            {
                // The eight times take 3 bytes each from offset 1, ending at offset 24; the unlock
                // modes follow at 25 and 26.
                values[i] = TextUtils.ToHex3(data, 1 + i * 3);
            }
            times = values;
            unlockType1 = (UnlockType)data[25];
            unlockType2 = (UnlockType)data[26];
        }

        public byte[] toBytes()
        {
            // Byte 0 is the record marker, and the checksum is written after all other fields, so
            // it covers them.
            byte[] data = new byte[32];
            data[0] = ValidByte.TIME;
            int[] values = times;
            for (int i = 0; i < 8; i++)
            {
                TextUtils.fillBytes(data, 1 + i * 3, 3, values[i]);
            }
            data[25] = (byte)unlockType1;
            data[26] = (byte)unlockType2;
            // Must run last, because any later byte change would not be covered by the checksum.
            CRC32.fillCheckSum(data);
            return data;
        }

        /// <summary>
        /// TIME_ID is left out so addGroup can let the table assign it; update adds it.
        /// </summary>
        private Dictionary<string, string> parms()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("TIME_NAME", name ?? "");
            int[] values = times;
            for (int i = 0; i < 4; i++)
            {
                dic.Add(string.Format("TIME{0}_START", i + 1), values[i * 2].ToString());
                dic.Add(string.Format("TIME{0}_END", i + 1), values[i * 2 + 1].ToString());
            }
            dic.Add("UNLOCK_TYPE1", ((int)unlockType1).ToString());
            dic.Add("UNLOCK_TYPE2", ((int)unlockType2).ToString());
            return dic;
        }

        public bool addGroup()
        {
            return SQLManagement.SendWithNoReceipt("insert into TIME_GROUP(TIME_NAME,TIME1_START,TIME1_END,TIME2_START,TIME2_END,TIME3_START,TIME3_END,TIME4_START,TIME4_END,UNLOCK_TYPE1,UNLOCK_TYPE2) " +
                "values(:TIME_NAME,:TIME1_START,:TIME1_END,:TIME2_START,:TIME2_END,:TIME3_START,:TIME3_END,:TIME4_START,:TIME4_END,:UNLOCK_TYPE1,:UNLOCK_TYPE2)", parms());
        }

        public bool update()
        {
            Dictionary<string, string> dic = parms();
            dic.Add("TIME_ID", id.ToString());
            return SQLManagement.SendWithNoReceipt("update TIME_GROUP set TIME_NAME=:TIME_NAME,TIME1_START=:TIME1_START,TIME1_END=:TIME1_END,TIME2_START=:TIME2_START,TIME2_END=:TIME2_END," +
                "TIME3_START=:TIME3_START,TIME3_END=:TIME3_END,TIME4_START=:TIME4_START,TIME4_END=:TIME4_END,UNLOCK_TYPE1=:UNLOCK_TYPE1,UNLOCK_TYPE2=:UNLOCK_TYPE2 where TIME_ID=:TIME_ID", dic);
        }

        public bool delete()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("TIME_ID", id.ToString());
            return SQLManagement.SendWithNoReceipt("delete from TIME_GROUP where TIME_ID=:TIME_ID", dic);
        }
    }
}
