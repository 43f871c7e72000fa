/*
 * Loads, edits and saves access rights for the older access system, stored in SQL tables:
 * identities in ids, per-controller rights in accesspri, combination groups in prigroup and time
 * groups in timegroup. IDInfo loads its PrivilegeInfo rows with a left join to timegroup and
 * resolves each row's controller through DeviceManagement. Each PrivilegeInfo loads, on first use,
 * the PrivilegeGroup rows that list its identity on the same controller. PrivilegeGroupManagement
 * builds groups through one shared query and allocates new group numbers. Every statement goes
 * through SQLManagement with named :PARAM values passed as strings in a dictionary, and write
 * methods apart from the loss-flag ones return its boolean result.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace TorriMex.ServiceOperation.AccessSystem
{
    /// <summary>
    /// 人员的一个标识（ids表：卡号、指纹或IC卡），可挂失。
    /// </summary>
    public class IDInfo
    {
        public IDInfo()
        {
            // The list is created here so PrivilegeList is never null, even before any load call.
            PrivilegeList = new List<PrivilegeInfo>();
        }

        public IDType idtype { get; set; }
        public long ID { get; set; }
        /// <summary>
        /// IDStr is the decimal text of ID, the same form parms() sends to SQL.
        /// </summary>
        public string IDStr { get { return ID.ToString(); } }
        public bool bReportLoss { get; private set; }
        public bool bNormal { get { return !bReportLoss; } }
        public List<PrivilegeInfo> PrivilegeList { get; private set; }

        /// <summary>
        /// The row must carry id, idtype and loss columns; any loss value above 0 counts as
        /// reported lost.
        /// </summary>
        internal void fillData(DataRow row)
        {
            ID = (long)row.ulongValue("id");
            idtype = (IDType)row.intValue("idtype");
            bReportLoss = row.intValue("loss") > 0;
        }

        /// <summary>
        /// Returns a new dictionary on each call, so callers can add their own keys without
        /// touching other calls.
        /// </summary>
        internal Dictionary<string, string> parms()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("ID", ID.ToString());
            dic.Add("IDTYPE", ((int)idtype).ToString());
            return dic;
        }

        /// <summary>
        /// The in-memory flag changes only when the update reports success, so a failed write
        /// leaves bReportLoss matching the stored row.
        /// </summary>
        private void setLoss(bool loss)
        {
            Dictionary<string, string> dic = parms();
            dic.Add("LOSS", loss ? "1" : "0");
            if (SQLManagement.SendWithNoReceipt("update ids set loss=:LOSS where id=:ID and idtype=:IDTYPE", dic))
                bReportLoss = loss;
        }

        public void reportLoss()
        {
            setLoss(true);
        }

        /// <summary>
        /// Clears the loss flag; it is the counterpart of reportLoss.
        /// </summary>
        public void hangingSolution()
        {
            setLoss(false);
        }

        /// <summary>
        /// The condition is appended after the fixed where clause, so it must start with " and" and
        /// use keys that exist in dic.
        /// </summary>
        private void loadPrivilege(string condition, Dictionary<string, string> dic)
        {
            // The list is cleared before the query, so a null table leaves it empty rather than
            // stale.
            PrivilegeList.Clear();
            DataTable table = SQLManagement.SendWithReceipt("select accesspri.*,timegroup.tnm from accesspri left join timegroup on timegroup.ti=accesspri.ti where accesspri.id=:ID and accesspri.idtype=:IDTYPE" + condition, dic);
            if (table != null)
            {
                DeviceManagement doDevice = new DeviceManagement();
                foreach (DataRow row in table.Rows)
                {
                    PrivilegeInfo info = new PrivilegeInfo();
                    info.fillData(row);
                    // The controller is looked up by this identity's idtype and the row's di, not
                    // by the row's idtype column.
                    info.controller = doDevice.getAccessSsystemController(idtype, info.di);
                    PrivilegeList.Add(info);
                }
            }
        }

        public void getPrivilegeList()
        {
            // An empty condition loads this identity's rights on every controller.
            loadPrivilege("", parms());
        }

        public void getPrivilegeOnController(int di)
        {
            // Adds DI to the ID and IDTYPE keys so the query only returns the row for controller
            // di.
            Dictionary<string, string> dic = parms();
            dic.Add("DI", di.ToString());
            loadPrivilege(" and accesspri.di=:DI", dic);
        }
    }

    public class CardInfo : IDInfo
    {
    }

    /// <summary>
    /// 一个标识在一台旧门禁控制器上的通行权限（accesspri表）。
    /// </summary>
    public class PrivilegeInfo
    {
        /// <summary>
        /// Cache for PrivileGroupList; null means not loaded yet.
        /// </summary>
        private List<PrivilegeGroup> _groupList;

        internal int di { get; private set; }
        public long id { get; private set; }
        public IDType idtype { get; private set; }
        public AccessDeviceInAccessSystem controller { get; set; }
        public DateTime expirationDate { get; set; }
        public TimeGroup timeGroup { get; set; }
        public VerifyType verifyType { get; set; }
        public string password { get; set; }
        public ComboType comboType { get; set; }
        public bool tunnel1 { get; set; }
        public bool tunnel2 { get; set; }
        public bool tunnel3 { get; set; }
        public bool tunnel4 { get; set; }
        public bool tunnel5 { get; set; }

        /// <summary>
        /// Shows "无" when the row had no time group (ti 0).
        /// </summary>
        public string TimegroupInfo { get { return timeGroup != null ? timeGroup.name : "无"; } }
        public string VerifyTypeString { get { return verifyType.GetName(); } }
        public string PasswordInfo { get { return string.IsNullOrEmpty(password) ? "未设置" : "已设置"; } }
        public string comboString { get { return comboType.GetName(); } }

        /// <summary>
        /// Lists enabled channels, numbered from 1; for example tunnel1 and tunnel3 set gives
        /// "通道1,通道3", and none set gives an empty string.
        /// </summary>
        public string EnableTunnelInfo
        {
            get
            {
                List<string> tunnels = new List<string>();
                bool[] enabled = { tunnel1, tunnel2, tunnel3, tunnel4, tunnel5 };
                for (int i = 0; i < enabled.Length; i++)
                {
                    if (enabled[i])
                        tunnels.Add("通道" + (i + 1));
                }
                return string.Join(",", tunnels);
            }
        }

        /// <summary>
        /// Loaded on first read only. The query returns an empty list rather than null, so later
        /// reads reuse the cached result without querying again, even when it is empty.
        /// </summary>
        public List<PrivilegeGroup> PrivileGroupList
        {
            get
            {
                if (_groupList == null)
                    _groupList = new PrivilegeGroupManagement().getGroupList(di, id, idtype);
                return _groupList;
            }
        }

        /// <summary>
        /// Expects the accesspri columns plus tnm from the time-group join.
        /// </summary>
        internal void fillData(DataRow row)
        {
            di = row.intValue("di");
            id = (long)row.ulongValue("id");
            idtype = (IDType)row.intValue("idtype");
            long expiration = (long)row.ulongValue("ed");
            // The stored number is turned into hexadecimal text before being converted to a date;
            // 0 becomes DateTime.MinValue, which save() writes back as "0".
            expirationDate = expiration > 0 ? CommonHandler.longToDateTime(expiration.ToString("X")) : DateTime.MinValue;
            int ti = row.intValue("ti");
            // ti 0 leaves timeGroup null; the name comes from the joined tnm column.
            if (ti > 0)
                timeGroup = new TimeGroup { sid = ti, name = row.stringValue("tnm") };
            verifyType = (VerifyType)row.intValue("vt");
            password = row.stringValue("pw");
            comboType = (ComboType)row.intValue("ct");
            tunnel1 = row.intValue("t1") > 0;
            tunnel2 = row.intValue("t2") > 0;
            tunnel3 = row.intValue("t3") > 0;
            tunnel4 = row.intValue("t4") > 0;
            tunnel5 = row.intValue("t5") > 0;
        }

        /// <summary>
        /// Deletes by the same (di, id, idtype) key that save() matches on.
        /// </summary>
        public bool delete()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("DI", di.ToString());
            dic.Add("ID", id.ToString());
            dic.Add("IDTYPE", ((int)idtype).ToString());
            return SQLManagement.SendWithNoReceipt("delete from accesspri where di=:DI and id=:ID and idtype=:IDTYPE", dic);
        }

        /// <summary>
        /// 以该标识保存在controller上的权限，已有则覆盖。
        /// </summary>
        public bool save(IDInfo info)
        {
            // controller must be set before calling; the key fields are taken from it and from
            // info before the dictionary is built.
            di = controller.sid;
            id = info.ID;
            idtype = info.idtype;
            Dictionary<string, string> dic = info.parms();
            dic.Add("DI", di.ToString());
            // DateTime.MinValue is stored as 0, the value fillData reads back as no expiry.
            dic.Add("ED", expirationDate == DateTime.MinValue ? "0" : CommonHandler.DateTimeTolong(expirationDate).ToString());
            dic.Add("TI", (timeGroup != null ? timeGroup.sid : 0).ToString());
            dic.Add("VT", ((int)verifyType).ToString());
            dic.Add("PW", password ?? "");
            dic.Add("CT", ((int)comboType).ToString());
            bool[] tunnels = { tunnel1, tunnel2, tunnel3, tunnel4, tunnel5 };
            for (int i = 0; i < 5; i++)
                dic.Add("T" + (i + 1), tunnels[i] ? "1" : "0");
            // Updates the existing row for this (di, id, idtype) or inserts a new one, so each
            // identity has at most one right per controller.
            return SQLManagement.SendWithNoReceipt("update or insert into accesspri(di,id,idtype,ed,ti,vt,pw,ct,t1,t2,t3,t4,t5) " +
                "values(:DI,:ID,:IDTYPE,:ED,:TI,:VT,:PW,:CT,:T1,:T2,:T3,:T4,:T5) matching(di,id,idtype)", dic);
        }
    }

    public class FingerPrivilege : PrivilegeInfo
    {
    }

    /// <summary>
    /// 组合开门权限：一台控制器上最多5个标识共同开门（prigroup表）。
    /// </summary>
    public class PrivilegeGroup
    {
        public PrivilegeGroup()
        {
            // Always non-null; holds only nonzero member ids.
            IDS = new List<long>();
        }

        public int sid { get; set; }
        public bool bFingerGroup { get; set; }
        public IDType idType { get; set; }
        public List<long> IDS { get; private set; }
        public AccessDeviceInAccessSystem controller { get; set; }
        public TimeGroup timeGroup { get; set; }
        public bool tunnel1 { get; set; }
        public bool tunnel2 { get; set; }
        public bool tunnel3 { get; set; }
        public bool tunnel4 { get; set; }
        public bool tunnel5 { get; set; }

        internal void fillData(DataRow row)
        {
            sid = row.intValue("gi");
            // bFingerGroup and idType both come from the same idtype column.
            bFingerGroup = row.intValue("idtype") == (int)IDType.FingerID;
            idType = (IDType)row.intValue("idtype");
            int ti = row.intValue("ti");
            if (ti > 0)
                timeGroup = new TimeGroup { sid = ti, name = row.stringValue("tnm") };
            tunnel1 = row.intValue("t1") > 0;
            tunnel2 = row.intValue("t2") > 0;
            tunnel3 = row.intValue("t3") > 0;
            tunnel4 = row.intValue("t4") > 0;
            tunnel5 = row.intValue("t5") > 0;
            // Reads id1 to id5 in order and skips zeros; for example 11, 0, 12, 0, 0 gives IDS
            // [11, 12].
            for (int i = 1; i <= 5; i++)
            {
                long id = (long)row.ulongValue("id" + i);
                if (id > 0)
                    IDS.Add(id);
            }
        }

        /// <summary>
        /// 组合开放的通道中有该权限未开放的，即为冲突。
        /// </summary>
        public bool aceessPrivilegeConflict(PrivilegeInfo privilege)
        {
            // Any channel the group opens but the privilege does not causes a conflict; for
            // example group t2 set while privilege t2 is clear returns true. Channels open only on
            // the privilege side never conflict.
            return (tunnel1 && !privilege.tunnel1) || (tunnel2 && !privilege.tunnel2) || (tunnel3 && !privilege.tunnel3)
                || (tunnel4 && !privilege.tunnel4) || (tunnel5 && !privilege.tunnel5);
        }

        public void addIDToGroup(long id, IDType type)
        {
            // Adding an id that is already present does nothing; the type argument is not read.
            if (!IDS.Contains(id))
                IDS.Add(id);
        }

        public void deleteIDFromGroup(long id)
        {
            IDS.Remove(id);
        }

        /// <summary>
        /// The whole row is rewritten by gi: id slots are filled from IDS in order and padded with
        /// 0, so for IDS [11, 12] id1=11, id2=12 and id3 to id5 are 0.
        /// </summary>
        public bool update()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("GI", sid.ToString());
            dic.Add("TI", (timeGroup != null ? timeGroup.sid : 0).ToString());
            bool[] tunnels = { tunnel1, tunnel2, tunnel3, tunnel4, tunnel5 };
            for (int i = 0; i < 5; i++)
            {
                dic.Add("T" + (i + 1), tunnels[i] ? "1" : "0");
                // Only the first five entries of IDS are written.
                dic.Add("ID" + (i + 1), (i < IDS.Count ? IDS[i] : 0).ToString());
            }
            return SQLManagement.SendWithNoReceipt("update prigroup set ti=:TI,t1=:T1,t2=:T2,t3=:T3,t4=:T4,t5=:T5,id1=:ID1,id2=:ID2,id3=:ID3,id4=:ID4,id5=:ID5 where gi=:GI", dic);
        }

        public bool delete()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("GI", sid.ToString());
            return SQLManagement.SendWithNoReceipt("delete from prigroup where gi=:GI", dic);
        }
    }

    public class PrivilegeGroupManagement
    {
        /// <summary>
        /// The caller's list is cleared and refilled with groups of the given idtype, ordered by
        /// controller and then group number.
        /// </summary>
        public void getAllGroup(IList<object> list, IDType type)
        {
            list.Clear();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("IDTYPE", ((int)type).ToString());
            foreach (PrivilegeGroup group in query("prigroup.idtype=:IDTYPE order by prigroup.di,prigroup.gi", dic, type))
                list.Add(group);
        }

        /// <summary>
        /// 在group.controller上新建组合，组号取已有最大组号加1。
        /// </summary>
        public bool addGroup(PrivilegeGroup group, IDType type)
        {
            // The new group number is the current max(gi) plus 1; when the table is null or has no
            // rows it starts at 1.
            DataTable table = SQLManagement.SendWithReceipt("select max(gi) as gi from prigroup");
            // group.controller must be set, because its sid becomes di.
            group.sid = (table != null && table.Rows.Count > 0 ? table.Rows[0].intValue("gi") : 0) + 1;
            group.idType = type;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("GI", group.sid.ToString());
            dic.Add("DI", group.controller.sid.ToString());
            dic.Add("IDTYPE", ((int)type).ToString());
            // Inserts a bare row first and then fills time group, channels and ids through
            // update(); && skips update when the insert fails.
            return SQLManagement.SendWithNoReceipt("insert into prigroup(gi,di,idtype) values(:GI,:DI,:IDTYPE)", dic) && group.update();
        }

        internal List<PrivilegeGroup> getGroupList(int di, long id, IDType type)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("DI", di.ToString());
            dic.Add("ID", id.ToString());
            dic.Add("IDTYPE", ((int)type).ToString());
            // Matches groups on controller di that list id in any of the five id slots.
            return query("prigroup.di=:DI and prigroup.idtype=:IDTYPE and (id1=:ID or id2=:ID or id3=:ID or id4=:ID or id5=:ID)", dic, type);
        }

        private List<PrivilegeGroup> query(string condition, Dictionary<string, string> dic, IDType type)
        {
            List<PrivilegeGroup> list = new List<PrivilegeGroup>();
            // The condition follows "where" directly and may carry its own order by clause.
            DataTable table = SQLManagement.SendWithReceipt("select prigroup.*,timegroup.tnm from prigroup left join timegroup on timegroup.ti=prigroup.ti where " + condition, dic);
            if (table != null)
            {
                DeviceManagement doDevice = new DeviceManagement();
                foreach (DataRow row in table.Rows)
                {
                    PrivilegeGroup group = new PrivilegeGroup();
                    group.fillData(row);
                    // The controller is resolved with the type argument and each row's di.
                    group.controller = doDevice.getAccessSsystemController(type, row.intValue("di"));
                    list.Add(group);
                }
            }
            // Returns an empty list, not null, when the query fails.
            return list;
        }
    }

    /// <summary>
    /// 旧门禁控制器的时间组（timegroup表）。
    /// </summary>
    public class TimeGroup
    {
        public int sid { get; set; }
        public string name { get; set; }

        public bool update()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("TI", sid.ToString());
            dic.Add("TNM", name ?? "");
            // Upserts by ti, so saving an existing sid renames it and a new sid adds a row.
            return SQLManagement.SendWithNoReceipt("update or insert into timegroup(ti,tnm) values(:TI,:TNM) matching(ti)", dic);
        }
    }

    public class TimeGroupManagement
    {
        public void GetAllGroup(ObservableCollection<TimeGroup> list)
        {
            // The collection is cleared first, so a failed query leaves it empty.
            list.Clear();
            DataTable table = SQLManagement.SendWithReceipt("select ti,tnm from timegroup order by ti");
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    list.Add(new TimeGroup { sid = row.intValue("ti"), name = row.stringValue("tnm") });
                }
            }
        }
    }

    /// <summary>
    /// N+1组合（ncards表的一行）。
    /// </summary>
    public class NCardInfo
    {
        public NCardInfo()
        {
            groupList = new List<Employee>();
        }

        public IDType idType { get; private set; }
        public AccessDeviceInAccessSystem controller { get; set; }
        public Employee targetEmployee { get; set; }
        /// <summary>
        /// Initialised in the constructor so it is never null.
        /// </summary>
        public List<Employee> groupList { get; private set; }

        public void fillData(DataRow row)
        {
            // Only the identity type is read from the row; controller is set separately through
            // fillData2.
            idType = (IDType)row.intValue("ntype");
        }

        public void fillData2(DataRow row, AccessDeviceInAccessSystem controller)
        {
            this.controller = controller;
        }
    }
}
