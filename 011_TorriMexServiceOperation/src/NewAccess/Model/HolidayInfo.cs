/*
 * Models a holiday set for one channel, stored both as a database row and as a 512-byte device
 * record of up to 64 eight-byte HolidayItemInfo entries. fillData reads the row; add, edit and
 * delete write it. fillBytes and toBytes convert the item list to and from the device record. Two
 * instances are equal when their ids match.
 */
using DalsaVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class HolidayInfo : IFillData<HolidayInfo>, IConvertLocalBytes
    {
        public int id { get; set; }

        public string name { get; set; }
        /// <summary>
        /// 设备Id
        /// </summary>
        public int tunnelId { get; set; }

        public int localIndex { get; set; }

        /// <k>节假日</k>
        public List<HolidayItemInfo> itemsList { get; private set; }
        public HolidayInfo() {
            itemsList = new List<HolidayItemInfo>();
            localIndex = -1;
        }

        public void fillData(DataRow row)
        {
            id = row.intValue("HOLIDAY_ID");
            name = row.stringValue("holoday_name");
            localIndex = row.intValue("HOLIDAY_SID");
            this.tunnelId = row.intValue("TUNNEL_ID");
            // A blank name becomes 无, which ComboInfo treats as no holiday when it saves.
            if (string.IsNullOrWhiteSpace(this.name))
            {
                this.name = "无";
            }
        }

        /// <summary>
        /// Returns the lowest slot from 0 to 3 that is not in indexList, e.g. [3, 0, 1] gives 2. An
        /// empty list and a list already holding 0 to 3 both give 0. The sort reorders the caller's
        /// list.
        /// </summary>
        private int getNewSid(List<int> indexList)
        {
            int Sid = 0;
            indexList.Sort();
            if (indexList.Count > 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!indexList.Contains(i))
                    {
                        Sid = i;
                        break;
                    }
                }

            }

            return Sid;
        }

        public override bool Equals(object obj)
        {
            HolidayInfo other = obj as HolidayInfo;
            if ((other != null) && (other.id == this.id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses id only, matching Equals, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal.
        /// </summary>
        private static string escapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// oldIds goes to getNewSid, which picks the HOLIDAY_SID stored for the new row.
        /// </summary>
        public bool add(List<int> oldIds)
        {
            string insertSql = string.Format(" insert into TUNNEL_HOLIDAY(holoday_name,TUNNEL_ID,HOLIDAY_SID ) "
               + " values('{0}',{1},{2})", escapeSql(this.name), this.tunnelId, getNewSid(oldIds));
            return Basic.SQLManagement.SendWithNoReceipt(insertSql);
        }
        public bool edit()
        {
            string insertSql = string.Format(" update TUNNEL_HOLIDAY set holoday_name='{1}' "
              + " where  HOLIDAY_ID={0}", id, escapeSql(name));
            return Basic.SQLManagement.SendWithNoReceipt(insertSql);
        }

        public bool delete()
        {
            string insertSql = string.Format("delete from TUNNEL_HOLIDAY where  HOLIDAY_ID={0}", id);
            return Basic.SQLManagement.SendWithNoReceipt(insertSql);
        }

        /// <summary>
        /// Needs at least 512 bytes. Only 8-byte records whose first byte is 0xA4 become items,
        /// each told its record position i. The list is cleared first so earlier items do not
        /// remain.
        /// </summary>
        public void fillBytes(int sid, byte[] data)
        {
            localIndex = sid;
            name = "节假日" + (sid + 1);
            itemsList.Clear();
            for (int i = 0; i < 64; i++)
            {
                byte[] bytes = new byte[8];
                Array.Copy(data, i * 8, bytes, 0, 8);
                if (bytes[0] == 0xA4)
                {
                    HolidayItemInfo itemInfo = new HolidayItemInfo();
                    itemInfo.fillBytes(i, bytes);
                    itemsList.Add(itemInfo);
                }
            }
        }

        /// <summary>
        /// Items are packed from the start in list order, so gaps left by fillBytes are closed.
        /// Each record is placed at i times its own length. The checksum is filled only after all
        /// items are copied.
        /// </summary>
        public byte[] toBytes()
        {
            byte[] bytes = new byte[512];
            for (int i = 0; i < itemsList.Count; i++)
            {
                byte[] tempBytes = itemsList[i].toBytes();
                Array.Copy(tempBytes, 0, bytes, i * tempBytes.Length, tempBytes.Length);
            }
            CRC32.fillCheckSum(bytes);
            return bytes;
        }
    }
}
