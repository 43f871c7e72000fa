/*
 * Represents one holiday entry of a holiday set. It loads from a database row, converts to and
 * from an 8-byte device record, and inserts, updates or deletes its row in TUNNEL_HOLIDAY_IDS. The
 * integer start holds the date as six hex-coded digits, and startDate converts between that
 * integer and a DateTime. add relies on info being set, since it writes the parent's id, while
 * edit and delete use this entry's own id.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.NewAccess.Model
{

    public class HolidayItemInfo : IFillData<HolidayItemInfo>, IConvertLocalBytes
    {
        public HolidayInfo info;

        public int id;
        public int start { get; set; }

        public int end { get; set; }

        public DeviceTimeGroup timeGroup { get; set; }

        public int timeId { get; set; }

        public string startString
        {
            get
            {
                return startDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Cache for startDate, where MinValue means not yet computed, so the getter derives it
        /// from start on first read. Once it is cached, later writes to start alone do not refresh
        /// it.
        /// </summary>
        private DateTime _startDate;
        /// <summary>
        /// 年月日
        /// </summary>
        public DateTime startDate
        {
            get
            {
                if (_startDate == DateTime.MinValue)
                {
                    _startDate = getDate(start);
                }
                return _startDate;
            }
            set
            {
                _startDate = value;

                if (value == DateTime.MinValue)
                    start = 0;
                else
                {

                    // Each yyMMdd digit becomes one hex nibble, so the digits 1,2,3,4,5,6 give
                    // 0x123456. getDate reverses this with ToString("X").
                    start = int.Parse(value.ToString("yyMMdd"), NumberStyles.HexNumber);
                }
            }
        }

        /// <summary>
        /// 转换为日期
        /// </summary>
        /// <returns></returns>
        public DateTime getDate(int expiration)
        {
            if (expiration <= 0)
                return DateTime.MinValue;

            StringBuilder sb = new StringBuilder("20");
            // Padding restores a leading zero lost in the integer: 0x012345 prints as "12345" and
            // pads to "012345". Prefixing "20" then gives an eight-digit year-month-day string.
            sb.Append(expiration.ToString("X").PadLeft(6, '0'));
            return CommonHandler.stringToDate(sb.ToString());
        }
        /// <summary>
        /// 填充数据
        /// </summary>
        /// <param name="row"></param>
        public void fillData(DataRow row)
        {
            id = row.intValue("HOLIDAY_ID_ID");
            start = row.intValue("START_DATE");
            end = row.intValue("END_DATE");
            // 填充开放时段id
            timeGroup = new DeviceTimeGroup();
            // The time group reads its own columns from the same row first, so timeId can copy its
            // id.
            timeGroup.fillTimeData(row);
            timeId = timeGroup.id;
        }

        /// <summary>
        /// 获取设备上的索引
        /// </summary>
        /// <param name="indexList">已分配的索引列表</param>
        /// <returns>返回0--63中第一个未分配的索引；无已分配索引时返回0</returns>
        int getNewSid(List<int> indexList)
        {
            int index = 0;
            // Sorts the caller's list in place. Returns 0 both when the list is empty and when all
            // 64 indices are taken.
            indexList.Sort();
            if (indexList.Count > 0)
            {
                for (int i = 0; i < 64; i++)
                {
                    if (!indexList.Contains(i))
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }

        #region 设置数据中用字段

        public int sid = -1;
        //索引
        public int timeIndex;


        #endregion


        #region 下载数据到设备

        /// <summary>
        ///从设备数据填充节假日
        /// </summary>
        /// <param name="sid">在设备上的索引</param>
        /// <param name="data">设备上的数据</param>
        public void fillBytes(int sid, byte[] data)
        {
            // Reads the layout written by toBytes, where bytes 1 to 3 hold start and byte 4 the
            // time slot index. The time group is left empty.
            start = TextUtils.ToHex3(data, 1);
            this.sid = sid;
            timeIndex = data[4];
            timeGroup = new DeviceTimeGroup();
        }

        /// <summary>
        /// 节假日转bytes
        /// </summary>
        /// <returns></returns>
        public byte[] toBytes()
        {
            byte[] b = new byte[8];
            // Byte 0 is a fixed marker, and bytes 5 to 7 stay zero.
            b[0] = 164;
            TextUtils.fillBytes(b, 1, 3, start);

            if (timeGroup != null && timeGroup.timeGroup != null)
                b[4] = (byte)timeGroup.timeGroup.localIndex;
            else
                b[4] = 0xFF;//设置为无效值
            return b;
        }

        #endregion

        #region 数据库操作

        /// <summary>
        /// 增加节假日
        /// </summary>
        /// <returns></returns>
        public bool add()
        {
            // The integers are inserted bare, and only the parent holiday id is quoted.
            bool b = SQLManagement.SendWithNoReceipt(string.Format(" insert into TUNNEL_HOLIDAY_IDS(HOLIDAY_ID,START_DATE,END_DATE,TUNNEL_Time_ID ) " +
       " values('{0}',{1},{2},{3})", info.id, start, end, timeId));
            return b;
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <returns></returns>
        public bool edit()
        {

            bool b = SQLManagement.SendWithNoReceipt(string.Format(" update TUNNEL_HOLIDAY_IDS set START_DATE={1},END_DATE={2}, TUNNEL_Time_ID={3} where " +
                "  HOLIDAY_ID_ID={0}", id, start, end, timeId));
            return b;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public bool delete()
        {

            bool b = SQLManagement.SendWithNoReceipt(string.Format("delete from TUNNEL_HOLIDAY_IDS where " +
                "  HOLIDAY_ID_ID={0}", id));
            return b;
        }

        #endregion
    }
}
