/*
 * Holds one weekly schedule of seven time-group slots and moves it between three forms: a database
 * row, SQL statements and a 16-byte device record. The database slots t1..t7 hold device
 * time-group ids. updateId derives them from the timeGroup1..7 objects through the map that
 * initTimeGroup builds. So initTimeGroup, called directly or through empty, must run before edit
 * or add, or every slot is written as 0. The device form is kept apart in dt1..dt7, which
 * fillBytes fills and toBytes serializes.
 */
using DalsaVo;
using TorriMex.Basic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class ScheduleInfo : IFillData<ScheduleInfo>, IConvertLocalBytes
    {
        /// <summary>
        /// Maps a time group's id to the id of the DeviceTimeGroup that wraps it; initTimeGroup
        /// rebuilds it and only getDevGroupId reads it.
        /// </summary>
        private Dictionary<int, int> timeGroupDic = new Dictionary<int, int>();
        public ScheduleInfo()
        {
            // Starts with no local slot, and each device slot byte defaults to 255, which toBytes
            // sends for any slot never filled in.
            localIndex = -1;
            dt1 = 255;
            dt2 = 255;
            dt3 = 255;
            dt4 = 255;
            dt5 = 255;
            dt6 = 255;
            dt7 = 255;
        }

        public int id { get; set; }
        public int tunnelId { get; set; }
        public string name { get; set; }

        public NewTimeGroup timeGroup1 { get; set; }
        public NewTimeGroup timeGroup2 { get; set; }
        public NewTimeGroup timeGroup3 { get; set; }
        public NewTimeGroup timeGroup4 { get; set; }
        public NewTimeGroup timeGroup5 { get; set; }
        public NewTimeGroup timeGroup6 { get; set; }
        public NewTimeGroup timeGroup7 { get; set; }
        public void initTimeGroup(List<DeviceTimeGroup> list)
        {
            // Clearing first makes the map reflect only the latest list. When two entries share a
            // time group id, the first one listed is kept: entries (id 5, group 2) and (id 9,
            // group 2) map 2 to 5.
            timeGroupDic.Clear();
            foreach (var item in list)
            {
                if (!timeGroupDic.ContainsKey(item.timeGroup.id))
                {
                    timeGroupDic.Add(item.timeGroup.id, item.id);
                }
            }
        }
        /// <summary>
        /// Returns 0 for an unmapped time group, the same value updateId uses for an empty slot.
        /// </summary>
        public int getDevGroupId(int tid)
        {
            if (timeGroupDic.ContainsKey(tid))
                return timeGroupDic[tid];
            return 0;
        }
        public int t1 { get; set; }
        public int t2 { get; set; }
        public int t3 { get; set; }
        public int t4 { get; set; }
        public int t5 { get; set; }
        public int t6 { get; set; }
        public int t7 { get; set; }
        public int localIndex { get; set; }
        /// <summary>
        /// Loads the stored slot values straight into t1..t7 but does not set the timeGroup
        /// objects, so a later updateId replaces t1..t7 with values computed from whatever
        /// timeGroup values have been assigned.
        /// </summary>
        public void fillData(System.Data.DataRow row)
        {
            id = row.intValue("SCHEDULE_ID");
            name = row.stringValue("SCHEDULE_name");
            localIndex = row.intValue("SCHEDULE_SID");
            tunnelId = row.intValue("TUNNEL_ID");

            t1 = row.intValue("TUNNEL_Time_ID1");
            t2 = row.intValue("TUNNEL_Time_ID2");
            t3 = row.intValue("TUNNEL_Time_ID3");
            t4 = row.intValue("TUNNEL_Time_ID4");
            t5 = row.intValue("TUNNEL_Time_ID5");
            t6 = row.intValue("TUNNEL_Time_ID6");
            t7 = row.intValue("TUNNEL_Time_ID7");

            // Blank or missing names are replaced with a fixed placeholder, so the name is never
            // empty after loading.
            if (String.IsNullOrWhiteSpace(name))
            {
                name = "无";
            }
        }

        /// <summary>
        /// Identity is the database id alone, matching GetHashCode, so two schedules with the same
        /// id are equal even when their names or slots differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            var info = obj as ScheduleInfo;
            if (info != null && info.id == id)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
        /// <summary>
        /// Overwrites t1..t7 by mapping the timeGroup objects through the given list, then returns
        /// true only when no slot resolves to a positive device group id.
        /// </summary>
        public bool empty(List<DeviceTimeGroup> list)
        {
            initTimeGroup(list);
            updateId();
            if (t1 > 0) return false;
            if (t2 > 0) return false;
            if (t3 > 0) return false;
            if (t4 > 0) return false;
            if (t5 > 0) return false;
            if (t6 > 0) return false;
            if (t7 > 0) return false;
            return true;
        }
        public bool locatlEmpty
        {
            get
            {
                if (dt1 >= 0) return false;
                if (dt2 >= 0) return false;
                if (dt3 >= 0) return false;
                if (dt4 >= 0) return false;
                if (dt5 >= 0) return false;
                if (dt6 >= 0) return false;
                if (dt7 >= 0) return false;
                return true;
            }
        }

        public bool delete()
        {
            return SQLManagement.SendWithNoReceipt(String.Format("delete from TUNNEL_SCHEDULE where  SCHEDULE_ID={0}", id), 30000);
        }
        /// <summary>
        /// Sorts the caller's list in place. An empty list gives 0; otherwise the result is the
        /// lowest value from 0 to 127 missing from the list, so [0,1,3] gives 2.
        /// </summary>
        private int getNewSid(List<int> indexList)
        {
            int sid = 0;
            indexList.Sort();
            if (indexList.Count > 0)
            {
                for (int i = 0; i < 128; i++)
                {
                    if (!indexList.Contains(i))
                    {
                        sid = i;
                        break;
                    }
                }
            }
            return sid;
        }
        private void updateId()
        {
            // A null slot and a time group missing from the map both give 0.
            t1 = timeGroup1 == null ? 0 : getDevGroupId(timeGroup1.id);
            t2 = timeGroup2 == null ? 0 : getDevGroupId(timeGroup2.id);
            t3 = timeGroup3 == null ? 0 : getDevGroupId(timeGroup3.id);
            t4 = timeGroup4 == null ? 0 : getDevGroupId(timeGroup4.id);
            t5 = timeGroup5 == null ? 0 : getDevGroupId(timeGroup5.id);
            t6 = timeGroup6 == null ? 0 : getDevGroupId(timeGroup6.id);
            t7 = timeGroup7 == null ? 0 : getDevGroupId(timeGroup7.id);
        }
        private static string escapeSql(string value)
        {
            // Doubling single quotes keeps the name inside the quoted SQL literal, so O'Hara
            // becomes O''Hara.
            return value == null ? null : value.Replace("'", "''");
        }
        public bool edit()
        {
            // Recomputes the slots first, so the update writes the current timeGroup choices
            // rather than the values fillData loaded.
            updateId();
            return SQLManagement.SendWithNoReceipt(String.Format("update TUNNEL_SCHEDULE set SCHEDULE_name='{0}',TUNNEL_Time_ID1={1},TUNNEL_Time_ID2={2},TUNNEL_Time_ID3={3},TUNNEL_Time_ID4={4},TUNNEL_Time_ID5={5},TUNNEL_Time_ID6={6},TUNNEL_Time_ID7={7} where SCHEDULE_ID={8}",
                               escapeSql(name), t1, t2, t3, t4, t5, t6, t7, id), 30000);
        }

        /// <summary>
        /// oldIds are the local indexes already in use, and getNewSid picks the new row's
        /// SCHEDULE_SID from them; the database id is not read back into this object.
        /// </summary>
        public bool add(List<int> oldIds)
        {
            updateId();
            return SQLManagement.SendWithNoReceipt(String.Format("insert into TUNNEL_SCHEDULE(SCHEDULE_name,TUNNEL_Time_ID1,TUNNEL_Time_ID2,TUNNEL_Time_ID3,TUNNEL_Time_ID4,TUNNEL_Time_ID5,TUNNEL_Time_ID6,TUNNEL_Time_ID7,TUNNEL_ID,SCHEDULE_SID) values('{0}',{1},{2},{3},{4},{5},{6},{7},{8},{9})",
                            escapeSql(name), t1, t2, t3, t4, t5, t6, t7, tunnelId, getNewSid(oldIds)), 30000);
        }
        public byte dt1 { get; set; }
        public byte dt2 { get; set; }
        public byte dt3 { get; set; }
        public byte dt4 { get; set; }
        public byte dt5 { get; set; }
        public byte dt6 { get; set; }
        public byte dt7 { get; set; }

        /// <summary>
        /// Reads slot bytes 1 to 7 in the same layout that toBytes writes. Byte 0 is not checked,
        /// and data needs at least 8 bytes. The name is a fixed prefix plus sid+1, so sid 0 yields
        /// suffix 1.
        /// </summary>
        public void fillBytes(int sid, byte[] data)
        {
            localIndex = sid;
            name = "排班" + (sid + 1);
            dt1 = data[1];
            dt2 = data[2];
            dt3 = data[3];
            dt4 = data[4];
            dt5 = data[5];
            dt6 = data[6];
            dt7 = data[7];
        }

        public byte[] toBytes()
        {
            // Byte 0 is a fixed marker and bytes 1 to 7 are the slots; the rest stays zero until
            // CRC32.fillCheckSum adds the checksum.
            byte[] data = new byte[16];
            data[0] = 0xA5;
            data[1] = dt1;
            data[2] = dt2;
            data[3] = dt3;
            data[4] = dt4;
            data[5] = dt5;
            data[6] = dt6;
            data[7] = dt7;
            CRC32.fillCheckSum(data);
            return data;
        }
    }
}
