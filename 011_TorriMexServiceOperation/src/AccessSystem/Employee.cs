/*
 * Moves fingerprint, roll-door time-group and N+1 card records between in-memory objects and
 * database tables through SQLManagement calls with a 30-second timeout. Finger inserts, updates or
 * deletes one finger's template for an employee and keeps bAssign in step with successful writes.
 * JLMTimeGroupInfo holds four start/end periods and an expiry as packed integers, exposes them as
 * DateTime views, and writes them back in one statement. NCardManagement rebuilds an NCardInfo
 * from an ncards row by resolving its controller and every referenced employee, and saves a
 * combination back as bound parameters.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.AccessSystem
{
    public class Finger
    {
        public Finger(FingerAssign assign)
        {
            this.fingerID = assign;
        }
        /// <summary>
        /// The finger slot this object stands for; its integer value is what goes into the fi
        /// column.
        /// </summary>
        public FingerAssign fingerID { get; private set; }
        public bool bAssign { get; set; }
        public string name { get { return fingerID.GetName(); } }
        /// <summary>
        /// Returns one of two fixed labels, chosen only by bAssign, so it reflects the last
        /// successful add or delete on this object rather than a fresh database read.
        /// </summary>
        public string info { get { if (bAssign) return "已采集"; else return "未采集"; } }

        /// <summary>
        /// Inserts a new row keyed by the employee's sid and this finger's slot; a null employee
        /// returns false without touching the database.
        /// </summary>
        public bool AddFingerDataToSystem(Employee emp,int fingerDataType)
        {
            if (emp == null)
                return false;
            {
                string xmlStr = string.Format("insert into fingerdata(wi,fi,fd,dataType) values ({0},{1},:BIN_DATA,{2}) ", emp.sid, 
                    (int)fingerID,fingerDataType);
                Dictionary<string, string> bind = new Dictionary<string, string>();
                // The template bytes in data are uuencoded and passed as the BIN_DATA bind value,
                // so data has to be set before this call.
                bind.Add("BIN_DATA", EncodeAndDecode.uuencode(data));
                bool temp = SQLManagement.SendWithNoReceipt(xmlStr, bind, 30 * 1000);
                // bAssign only turns true when the insert reports success, so a failed write
                // leaves the label unchanged.
                if (temp)
                    bAssign = true;
                return temp;
            }
        }

        /// <summary>
        /// Overwrites the template and data type of an existing row; unlike the add and delete
        /// methods it leaves bAssign as it was.
        /// </summary>
        public bool UpdateFingerDataToSystem(Employee emp, int fingerDataType)
        {
            if (emp == null)
                return false;
            string xmlStr = string.Format("update fingerdata set fd=:BIN_DATA,datatype={2} where wi={0} and fi={1}", emp.sid, (int)fingerID,fingerDataType);
            Dictionary<string, string> bind = new Dictionary<string, string>();
            bind.Add("BIN_DATA", EncodeAndDecode.uuencode(data));
            bool temp = SQLManagement.SendWithNoReceipt(xmlStr, bind, 30 * 1000);
            return temp;
        }
        
        public bool deleteFingerDataToSystem(Employee emp)
        {
            if (emp == null)
                return false;
            bool result = false;
            // The stored DataType is read first so the delete can match it; if no row exists,
            // result stays false and nothing is deleted.
            DataTable tabletype = SQLManagement.SendWithReceipt(string.Format("select DataType from fingerdata where wi={0} and fi={1}", emp.sid,(int)fingerID), 30 * 1000);
            if (tabletype != null && tabletype.Rows.Count > 0)
            {
                // Only the first returned row's type is used; int.Parse throws if the column does
                // not hold a number.
                int type = int.Parse(tabletype.Rows[0]["DataType"].ToString());
                result = SQLManagement.SendWithNoReceipt(string.Format("delete from fingerdata where wi={0} and fi={1} and dataType={2}", emp.sid, (int)fingerID,type), 30 * 1000);
            }
            if (result)
                bAssign = false;
            return result;
        }

        /// <summary>
        /// Counts every row in the fingerprint table, independent of this finger or any employee; a
        /// failed query or unparsable value yields 0.
        /// </summary>
        public int getFingerCount()
        {
            int count=0;
            DataTable tabletype = SQLManagement.SendWithReceipt(string.Format("select count(*) from FINGERDATA"), 30 * 1000);
            if (tabletype != null && tabletype.Rows.Count > 0)
            {
                int.TryParse( tabletype.Rows[0][0].ToString(),out count);
            }
            return count;
        }
        public byte[] data { get; set; }
    }
    public class JLMTimeGroupInfo
    {
        #region properties
        public byte num { get; set; }
        /// <summary>
        /// num 0, 1 and 2 pick the first three labels; any other value, including 3, falls through
        /// to the last one.
        /// </summary>
        public string doorName { get { if (num == 0) return "A卷帘门"; else if (num == 1) return "B卷帘门"; else if (num == 2) return "C卷帘门"; else return "D卷帘门"; } }

        public bool enable { get; set; }

        /// <summary>
        /// Expiry packed as YYMMDDHH, with 0 or less meaning none; the update method writes it as
        /// the ut column.
        /// </summary>
        public int expiration { get; set; }

        public DateTime expirationDate
        {
            get
            {
                //YYMMDDHH
                if (expiration <= 0)
                    return DateTime.MinValue;
                // Each digit pair is sliced out by division and modulo, and the century prefix
                // supplies the full year, so the string becomes a year-month-day hour:00:00 text
                // that DateTime.Parse reads.
                System.Text.StringBuilder stb = new StringBuilder("20");
                stb.Append((expiration / 1000000).ToString() + "-");
                stb.Append((expiration % 1000000 / 10000).ToString() + "-");
                stb.Append((expiration % 10000 / 100).ToString());
                stb.Append(" " + (expiration % 100).ToString() + ":00:00");
                return DateTime.Parse(stb.ToString());
            }
            set
            {
                if (value == DateTime.MinValue)
                    expiration = 0;
                else
                {
                    // The reverse packing keeps only the last two year digits and drops minutes
                    // and seconds, so reading the value back rounds down to the whole hour.
                    expiration = value.Year % 100 * 1000000 + value.Month * 10000 + value.Day * 100 + value.Hour;
                }
            }
        }

        public short time1Start { get; set; }

        public short time1End { get; set; }
        /// <summary>
        /// Each period bound is stored as HHmm without leading zeros: setting 09:30 gives "0930"
        /// and then 930, and reading 930 pads it back to "0930" and then 09:30.
        /// </summary>
        public DateTime time1S { get { return shortToDateTime(time1Start); } set { time1Start = short.Parse(value.ToString("HHmm")); } }
        public DateTime time1E { get { return shortToDateTime(time1End); } set { time1End = short.Parse(value.ToString("HHmm")); } }
        public DateTime time2S { get { return shortToDateTime(time2Start); } set { time2Start = short.Parse(value.ToString("HHmm")); } }

        /// <summary>
        /// True as soon as any of the eight period bounds is positive; when all are 0, which is
        /// also how 00:00 is stored, no group counts as valid.
        /// </summary>
        public bool haveValidTimeGroup
        {
            get
            {
                List<short> temp = new List<short>();
                temp.Add(time1Start);
                temp.Add(time1End);
                temp.Add(time2Start);
                temp.Add(time2End);
                temp.Add(time3Start);
                temp.Add(time3End);
                temp.Add(time4Start);
                temp.Add(time4End);
                foreach (var element in temp)
                {
                    if (element > 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// A positive value is padded to four digits and split into hours and minutes, 0 becomes
        /// 00:00, and a negative value becomes an empty string.
        /// </summary>
        private string shortToString(short time)
        {
            System.Text.StringBuilder stb = new StringBuilder();
            if (time > 0)
            {
                string str = time.ToString().PadLeft(4, '0');
                stb.Append(str.Substring(0, 2));
                stb.Append(":");
                stb.Append(str.Substring(2, 2));
            }
            else if(time == 0)
            {
                stb.Append("00:00");
            }
            else
                stb.Append("");
            return stb.ToString();
        }
        private DateTime shortToDateTime(short shortDate)
        {
            // ParseExact with HH:mm throws a FormatException for the empty string that a negative
            // value produces.
            return DateTime.ParseExact(shortToString(shortDate), "HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }
        public DateTime time2E { get { return shortToDateTime(time2End); } set { time2End = short.Parse(value.ToString("HHmm")); } }

        public short time2Start { get; set; }

        public short time2End { get; set; }

        public short time3Start { get; set; }

        public short time3End { get; set; }


        public DateTime time3S { get { return shortToDateTime(time3Start); } set { time3Start = short.Parse(value.ToString("HHmm")); } }
        public DateTime time3E { get { return shortToDateTime(time3End); } set { time3End = short.Parse(value.ToString("HHmm")); } }

        public short time4Start { get; set; }

        public short time4End { get; set; }
        public DateTime time4S { get { return shortToDateTime(time4Start); } set { time4Start = short.Parse(value.ToString("HHmm")); } }
        public DateTime time4E { get { return shortToDateTime(time4End); } set { time4End = short.Parse(value.ToString("HHmm")); } }

        #endregion


        /// <summary>
        /// Writes all eight bounds, the packed expiry and enable as 1 or 0 to the row matching this
        /// door number as ti and the given di.
        /// </summary>
        public bool update(int di)
        {
            return SQLManagement.SendWithNoReceipt(string.Format("update jlmtimegroup set start1={0},end1={1},start2={2},end2={3},start3={4},end3={5},start4={6},end4={7},ut={8},enable={9} where ti={10} and di={11}",
                time1Start, time1End, time2Start, time2End, time3Start, time3End, time4Start, time4End, expiration,enable?1:0,num,di), 30 * 1000);
        }
    }
    public class NCardManagement
    {
        public NCardInfo getNCardByDevice(int di)
        {
            // Only the first row found for the device is used.
            DataTable table = SQLManagement.SendWithReceipt(string.Format("select * from ncards where di={0}", di), 30 * 1000);
            if (table != null && table.Rows.Count > 0)
            {
                NCardInfo temp = new NCardInfo();
                temp.fillData(table.Rows[0]);
                // fillData must run first because the controller lookup uses the idType it sets,
                // and fillData2 and fillInfo both need that controller.
                temp.controller = service.getAccessSsystemController(temp.idType, di);
                temp.fillData2(table.Rows[0], temp.controller);
                // The main card holder is resolved, then columns C1 to C15 are read in order, so
                // groupList keeps the column order and skips empty slots.
                fillInfo(temp, table.Rows[0]);
                fillList(temp, table.Rows[0], "C1");
                fillList(temp, table.Rows[0], "C2");
                fillList(temp, table.Rows[0], "C3");
                fillList(temp, table.Rows[0], "C4");
                fillList(temp, table.Rows[0], "C5");
                fillList(temp, table.Rows[0], "C6");
                fillList(temp, table.Rows[0], "C7");
                fillList(temp, table.Rows[0], "C8");
                fillList(temp, table.Rows[0], "C9");
                fillList(temp, table.Rows[0], "C10");
                fillList(temp, table.Rows[0], "C11");
                fillList(temp, table.Rows[0], "C12");
                fillList(temp, table.Rows[0], "C13");
                fillList(temp, table.Rows[0], "C14");
                fillList(temp, table.Rows[0], "C15");
                return temp;
            }
            return null;
        }

        public NCardInfo getNCard(AccessDeviceInAccessSystem dev, IDType idtype, long id)
        {
            if (dev != null)
            {
                // Matches a row whether the id is the main card number or any of the fifteen
                // member columns; the result has no targetEmployee or groupList filled in.
                DataTable table = SQLManagement.SendWithReceipt(string.Format("select * from NCARDS where di ={0}  and ntype = {1} and( cardnum ={2} or c1 = {2} or c2 = {2} or c3 = {2} or c4 = {2}  or c5 = {2} or c6 = {2} or c7 = {2} or c8 = {2} or c9 = {2} or c10 = {2} or c11 = {2} or c12 = {2} or c13 = {2} or c14 = {2} or c15 = {2})", dev.sid, (byte)idtype, id), 30 * 1000);
                if (table != null && table.Rows.Count > 0)
                {
                    NCardInfo temp = new NCardInfo();
                    temp.fillData(table.Rows[0]);
                    temp.fillData2(table.Rows[0], dev);
                    return temp;
                }
            }
            return null;
        }

        private void fillInfo(NCardInfo info, DataRow row)
        {
            // long.Parse throws if the column is not numeric; 0 or less means no main card holder.
            long temp = long.Parse(row["CardNum"].ToString());
            if (temp > 0)
            {
                info.targetEmployee = employeeService.getEmployeeByIDWithIDInfo(temp, info.idType);
                if (info.targetEmployee != null)
                    info.targetEmployee.currentInfo.getPrivilegeOnController(info.controller.sid);
            }
        }
        private void fillList(NCardInfo info, DataRow row, string filed)
        {
            long temp = long.Parse(row[filed].ToString());
            if (temp > 0)
            {
                Employee emp = employeeService.getEmployeeByIDWithIDInfo(temp, info.idType);
                if (emp != null)
                {
                    info.groupList.Add(emp);
                }
            }
        }

        public bool update()
        {
            return SQLManagement.SendWithNoReceipt("update ncards set cardsCount=2,tunnelEnable=2,workTime=8,cardNum=78187493520,c1=71601859533,c15=733007751850 where di=1", 30 * 1000);
        }

        /// <summary>
        /// 保存所示的N+1组合：主卡人员和组合人员各取其组合标识类型的编号，依次写入C1–C15，空位为0。
        /// </summary>
        public bool update(NCardInfo info)
        {
            // An NCardInfo with two members gives their ids in C1 and C2 and 0 in C3 to C15;
            // members past the fifteenth are not saved, and a null holder or member becomes 0.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("DI", info.controller.sid.ToString());
            dic.Add("NTYPE", ((int)info.idType).ToString());
            dic.Add("CARDNUM", idOf(info.targetEmployee, info.idType).ToString());
            for (int i = 0; i < 15; i++)
                dic.Add("C" + (i + 1), (i < info.groupList.Count ? idOf(info.groupList[i], info.idType) : 0).ToString());
            return SQLManagement.SendWithNoReceipt("update ncards set cardnum=:CARDNUM,c1=:C1,c2=:C2,c3=:C3,c4=:C4,c5=:C5,c6=:C6,c7=:C7,c8=:C8,c9=:C9,c10=:C10," +
                "c11=:C11,c12=:C12,c13=:C13,c14=:C14,c15=:C15 where di=:DI and ntype=:NTYPE", dic);
        }

        private static long idOf(Employee emp, IDType type)
        {
            if (emp == null)
                return 0;
            // setCurrentInfo changes the employee's currentInfo as a side effect, and its ID is
            // the value that gets written.
            emp.setCurrentInfo(type);
            return emp.currentInfo == null ? 0 : emp.currentInfo.ID;
        }
        
        /// <summary>
        /// Each NCardManagement instance creates its own device and employee services for these
        /// lookups.
        /// </summary>
        DeviceManagement service = new DeviceManagement();
        EmployeeManagement employeeService = new EmployeeManagement();
    }
      

}
