/*
 * Models an unlock combination for one channel and moves it between three forms: a database row
 * (fillData, add, edit, delete), a 256-byte device record (fillBytes, toBytes) and comma-separated
 * id text (loadIds, getIds). The lists combo1, combo2 and comboFix hold hex ids. In the byte
 * record these ids sit in fixed 8-byte slots, 10, 10 and 5 of them, followed by the holiday index,
 * schedule index and unlock type. The holiday and schedule setters keep holidayIndex and
 * scheduleIndex in step with the attached objects, using 255 when none is attached.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.ServiceOperation.NewAccess.Constant;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class ComboInfo : IConvertLocalBytes, IFillData<ComboInfo>
    {
        public int schudeleId;
        public int holidayId;

        public int id { get; set; }

        public string name { get; set; }

        public byte comboCount { get; set; }
        public byte comboType { get; set; }

        public List<string> combo1 { get; set; }
        public List<string> combo2 { get; set; }

        public int tunnelId { get; set; }

        public AccessTunnel tunnel { get; set; }

        public List<string> comboFix { get; set; }

        //组合1全选标识 0为单独描述 1为全选
        public int COMBO1SelAll { get; set; }
        //组合2全选标识 0为单独描述 1为全选
        public int COMBO2SelAll { get; set; }

        /// <summary>
        /// Reads the combo, tunnel, holiday and schedule columns all from the same row. The nested
        /// fillData calls expect their own columns to be present there, including the device
        /// columns that AccessTunnel.fillData reads. Assigning holidayInfo and scheduInfo goes
        /// through their setters, which also sets holidayIndex and scheduleIndex.
        /// </summary>
        public void fillData(DataRow row)
        {
            id = row.intValue("COMBO_ID");
            tunnelId = row.intValue("TUNNEL_ID");
            comboCount = row.byteValue("COMBO_COUNT");
            comboType = row.byteValue("COMBO_TYPE");
            string combo1Str = row.stringValue("COMBO1");
            string combo2Str = row.stringValue("COMBO2");
            string comboFixStr = row.stringValue("COMBOFIX");

            tunnel = new AccessTunnel();
            tunnel.fillData(row);

            this.unlockType = row.byteValue("UNLOCK_TYPE");
            this.holidayInfo = new HolidayInfo();
            holidayInfo.fillData(row);
            scheduInfo = new ScheduleInfo();
            scheduInfo.fillData(row);
            loadIds(combo1, combo1Str);
            loadIds(combo2, combo2Str);
            loadIds(comboFix, comboFixStr);
            // The select-all flags are optional columns; when absent they keep their previous
            // values.
            if (row.Table.Columns.Contains("COMBO1SelAll"))
            {
                COMBO1SelAll = row.intValue("COMBO1SelAll");
            }
            if (row.Table.Columns.Contains("COMBO2SelAll"))
            {
                COMBO2SelAll = row.intValue("COMBO2SelAll");
            }
        }

        /// <summary>
        /// Clears the list first, so calling fillData again replaces the ids rather than adding to
        /// them. Blank pieces are dropped, which also absorbs the trailing comma that getIds
        /// writes: "A1,B2," splits into "A1", "B2" and "", and only the first two are kept.
        /// </summary>
        private void loadIds(List<string> ids, string idString)
        {
            ids.Clear();
            string[] comb1Array = idString.Split(',');
            foreach (string comb in comb1Array)
            {
                if (!string.IsNullOrWhiteSpace(comb))
                {
                    ids.Add(comb);
                }
            }
        }
        public string ComboTypeString
        {
            get
            {
                return ((LocalComboType)comboType).GetName();
            }
        }
        public string UnlockTypeString
        {
            get
            {
                return ((UnlockType)unlockType).GetName();
            }
        }
        public string comboPersonString
        {
            get { return string.Empty; }
        }
        private HolidayInfo _holidayInfo;
        public HolidayInfo holidayInfo
        {
            get
            {
                return _holidayInfo;
            }
            set
            {
                _holidayInfo = value;
                // A null holiday gives 255, the same value the constructor uses for no holiday.
                // localIndex is narrowed to a byte, so the HolidayInfo default of -1 also becomes
                // 255 under the default unchecked conversion.
                if (value != null)
                {
                    this.holidayIndex = (byte)_holidayInfo.localIndex;
                }
                else
                {
                    holidayIndex = 255;
                }
            }
        }

        private ScheduleInfo _scheduInfo;
        public ScheduleInfo scheduInfo
        {
            get
            {
                return _scheduInfo;
            }
            set
            {
                _scheduInfo = value;
                if (value != null)
                {
                    // Same narrowing as for the holiday: the schedule's localIndex becomes a byte,
                    // and a null schedule gives 255.
                    scheduleIndex = (byte)_scheduInfo.localIndex;
                }
                else
                {
                    scheduleIndex = 255;
                }
            }
        }

        /// <summary>
        /// Returns false only for the one fixed id string compared here. fillBytes and getIds use
        /// it to skip slots holding that value.
        /// </summary>
        public bool isValid(string id)
        {
            return !"0000000000000000".Equals(id);
        }

        public byte holidayIndex { get; set; }
        public byte scheduleIndex { get; set; }
        public byte unlockType { get; set; }
        public int localIndex { get; set; }

        /// <summary>
        /// Starts with no local slot (-1), no holiday or schedule (255) and empty id lists, so
        /// fillBytes and toBytes can use the lists straight away.
        /// </summary>
        public ComboInfo()
        {
            localIndex = -1;
            holidayIndex = 255;
            scheduleIndex = 255;
            combo1 = new List<string>();
            combo2 = new List<string>();
            comboFix = new List<string>();
        }

        /// <summary>
        /// Decodes a device record read for slot sid; byte 0 is not checked. Each 8-byte slot
        /// becomes a hex id. combo1 is read from offset 3, with slot i at 3 + i*8 (e.g. slot 2 at
        /// 19). combo2 is read from 83 and comboFix from 163. Bytes 203 to 205 give the holiday,
        /// schedule and unlock values. Ids are added to the lists as they stand, without clearing
        /// them first.
        /// </summary>
        public void fillBytes(int sid, byte[] data)
        {
            comboCount = data[1];
            comboType = data[2];
            localIndex = sid;
            // Display names count from one, so sid 0 is named as combination 1.
            name = string.Format("组合{0}", sid + 1);
            for (int i = 0; i < 10; i++)
            {

                string id = TextUtils.ByteArrayToHexString(data, 8, 3 + i * 8);
                if (isValid(id))
                {
                    combo1.Add(id);
                }
            }
            for (int i = 0; i < 10; i++)
            {
                string id = TextUtils.ByteArrayToHexString(data, 8, 83 + i * 8);
                if (isValid(id))
                {
                    combo2.Add(id);
                }
            }
            for (int i = 0; i < 5; i++)
            {
                string id = TextUtils.ByteArrayToHexString(data, 8, 163 + i * 8);
                if (isValid(id))
                {
                    comboFix.Add(id);
                }
            }
            this.holidayIndex = data[203];
            this.scheduleIndex = data[204];
            unlockType = data[205];

        }

        /// <summary>
        /// Builds the 256-byte record in the same layout that fillBytes reads, with 0xA8 in byte 0.
        /// Blank ids are skipped without leaving a gap, so the next id takes the next slot. To stay
        /// inside their regions, combo1 and combo2 may hold at most 10 ids and comboFix at most 5,
        /// each converting to at least 8 bytes.
        /// </summary>
        public byte[] toBytes()
        {
            byte[] bytes = new byte[256];
            bytes[0] = 0xA8;
            bytes[1] = comboCount;
            bytes[2] = comboType;

            // With the select-all flag set, the list is replaced in place by a single fixed id.
            // Any later getIds, add or edit therefore also sees only that id.
            if (COMBO1SelAll == 1)
            {
                combo1?.Clear();
                combo1.Add("ffffffffffffffff");
            }
            int count = 0;
            foreach (string id in combo1)
            {
                if (!string.IsNullOrWhiteSpace(id))
                {
                    byte[] tempBytes = TextUtils.HexStringToBytes(id);
                    Array.Copy(tempBytes, 0, bytes, 3 + count * 8, 8);
                    count++;
                }
            }


            if (COMBO2SelAll == 1)
            {
                combo2?.Clear();
                combo2?.Add("ffffffffffffffff");
            }
            count = 0;
            foreach (string id in combo2)
            {
                if (!string.IsNullOrWhiteSpace(id))
                {
                    byte[] tempBytes = TextUtils.HexStringToBytes(id);
                    Array.Copy(tempBytes, 0, bytes, 83 + count * 8, 8);
                    count++;
                }
            }

            count = 0;
            foreach (string id in comboFix)
            {
                if (!string.IsNullOrWhiteSpace(id))
                {
                    byte[] tempBytes = TextUtils.HexStringToBytes(id);
                    Array.Copy(tempBytes, 0, bytes, 163 + count * 8, 8);
                    count++;
                }
            }
            bytes[203] = holidayIndex;
            bytes[204] = scheduleIndex;
            bytes[205] = unlockType;
            // The checksum is filled after every field has been written, so it covers the final
            // contents.
            CRC32.fillCheckSum(bytes);
            return bytes;
        }


        /// <summary>
        /// Returns the id as text. It returns the unquoted SQL literal null when no holiday is
        /// attached or the holiday is named 无, which HolidayInfo.fillData assigns when the name
        /// column is blank.
        /// </summary>
        string getHolidayId()
        {
            if (holidayInfo != null && !"无".Equals(holidayInfo.name))
            {
                return holidayInfo.id + "";
            }
            return "null";
        }

        /// <summary>
        /// Same rule as getHolidayId: a missing schedule or one named 无 becomes the unquoted SQL
        /// literal null.
        /// </summary>
        string getScheduleId()
        {
            if (scheduInfo != null && !"无".Equals(scheduInfo.name))
            {
                return scheduInfo.id + "";
            }
            return "null";
        }

        /// <summary>
        /// Writes each kept id followed by a comma, e.g. A1 and B2 give "A1,B2,". Blanks and the
        /// fixed id rejected by isValid are dropped. loadIds reads this form back.
        /// </summary>
        public string getIds(List<string> ids)
        {
            StringBuilder idsBuilder = new StringBuilder();
            foreach (string id in ids)
            {
                if (!string.IsNullOrWhiteSpace(id) && isValid(id))
                {
                    idsBuilder.Append(string.Format("{0},", id));
                }
            }
            return idsBuilder.ToString();
        }

        /// <summary>
        /// Inserts a new row. The three id lists go in as quoted text, while the schedule and
        /// holiday ids go in as numbers or null.
        /// </summary>
        public bool add()
        {
            string insertSql = string.Format(" insert into TUNNEL_COMBO(COMBO_COUNT,TUNNEL_ID,COMBO_TYPE "
              + ",UNLOCK_TYPE,TUNNEL_SCHEDULE_ID,TUNNEL_HOLIDAY_ID,COMBO1,COMBO2,COMBOFIX,COMBO1SelAll,COMBO2SelAll) " +
              " values({0},{1},{2},{3},{4},{5},'{6}','{7}','{8}',{9},{10})"
              , comboCount, tunnelId, comboType, unlockType, getScheduleId(),
              getHolidayId(), getIds(combo1), getIds(combo2), getIds(comboFix), COMBO1SelAll, COMBO2SelAll);
            return Basic.SQLManagement.SendWithNoReceipt(insertSql);
        }

        /// <summary>
        /// Updates the row whose COMBO_ID equals id. Placeholder 0 is the key, and placeholders 1
        /// to 10 are the column values.
        /// </summary>
        public bool edit()
        {
            string insertSql = string.Format(" update TUNNEL_COMBO set COMBO_COUNT={1},COMBO_TYPE={2}"
              + ",UNLOCK_TYPE={3},TUNNEL_SCHEDULE_ID={4} ,TUNNEL_HOLIDAY_ID={5},COMBO1='{6}',COMBO2='{7}',COMBOFIX='{8}',COMBO1SelAll={9},COMBO2SelAll={10} " +
              " where  COMBO_ID={0}", id, comboCount, comboType, unlockType
                 , getScheduleId(), getHolidayId(), getIds(combo1), getIds(combo2), getIds(comboFix), COMBO1SelAll, COMBO2SelAll);
            return Basic.SQLManagement.SendWithNoReceipt(insertSql);
        }

        public bool delete()
        {
            string insertSql = string.Format("delete from TUNNEL_COMBO where  COMBO_ID={0}", id);
            return Basic.SQLManagement.SendWithNoReceipt(insertSql);
        }
    }
}
