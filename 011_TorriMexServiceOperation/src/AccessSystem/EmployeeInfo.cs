/*
 * Maps rows of the employee table to Employee objects and back, and runs the queries and updates
 * for one person or for lists of people. Employee.Columns is the shared select list that fillData
 * reads, and parms builds the named parameters for update and insert. The photo, the finger slots
 * and the ids rows are loaded only on demand, each by its own call. EmployeeManagement builds
 * lists from the same column list, attaches IC-card or device data where asked, and gives out the
 * next employee number. All SQL goes through SQLManagement, which returns a DataTable or a success
 * flag.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Basic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TorriMex.ServiceOperation.AccessSystem
{
    /// <summary>
    /// 人员（employee表，wi为主键）；旧门禁的卡号、指纹、IC卡标识在ids表，新门禁的卡号与指纹校验值在本表。
    /// </summary>
    public class Employee
    {
        /// <summary>
        /// The photo column PHT is left out, so list queries carry no photos and getImage fetches
        /// the photo on its own. Any query whose rows go to fillData must select all of these
        /// columns.
        /// </summary>
        internal const string Columns = "employee.WI,employee.NM,employee.NUM,employee.SEX,employee.BIR,employee.RGN,employee.CP,employee.DPT,employee.WRK,employee.ADR,employee.IDT,employee.CPN,employee.PHN," +
            "employee.CARD_NO,employee.FINGER_CRC,employee.MODIFIED,employee.ADDTIME,employee.UPDATETIME";

        public Employee()
        {
            // Created empty so that assignFingerCount works before getFingerList has run.
            FingerList = new List<Finger>();
        }

        public int sid { get; set; }
        public string name { get; set; }
        public int employeeID { get; set; }
        public bool gender { get; set; }
        public DateTime birthday { get; set; }
        public byte[] image { get; set; }
        /// <summary>
        /// getImage sets this even when no photo is found or the query fails, so it means the fetch
        /// was tried, not that image holds data.
        /// </summary>
        public bool bGetImageAlready { get; private set; }
        public string region { get; set; }
        public string company { get; set; }
        public string department { get; set; }
        public string position { get; set; }
        public string address { get; set; }
        public string personID { get; set; }
        public string cellphone { get; set; }
        public string phone { get; set; }
        public uint newCardId { get; set; }
        public uint newFingerId { get; set; }
        public int Modified { get; set; }
        public string createDate { get; private set; }
        public string upDate { get; private set; }
        public string PermissionInformation { get; set; }

        public string genderString { get { return gender ? "男" : "女"; } }
        public string strCardID { get { return icCardInfo != null ? icCardInfo.IDStr : string.Empty; } }
        /// <summary>
        /// Zero in either number means nothing is stored, and the text returned is then a
        /// placeholder.
        /// </summary>
        public string newCardInfo { get { return newCardId > 0 ? newCardId.ToString() : "未设置"; } }
        public string newFingernfo { get { return newFingerId != 0 ? "已采集" : "未采集"; } }

        public List<Finger> FingerList { get; private set; }
        public int assignFingerCount { get { return FingerList.Count(f => f.bAssign); } }

        public IDInfo cardInfo { get; private set; }
        public IDInfo fingerInfo { get; private set; }
        public IDInfo icCardInfo { get; internal set; }
        public IDInfo currentInfo { get; internal set; }

        /// <summary>
        /// Values of 0 or below give an empty string. Otherwise the number is passed to
        /// longToDateTime as hexadecimal text; for example, 4096 becomes "1000".
        /// </summary>
        private static string timeString(DataRow row, string column)
        {
            long time = (long)row.ulongValue(column);
            return time > 0 ? CommonHandler.longToDateTime(time.ToString("X")).ToString(CommonHandler.standerTime) : string.Empty;
        }

        /// <summary>
        /// Columns are read by name, so a row from a join works as long as it carries every column
        /// in Columns. SEX above 0 gives true, and BIR of 0 gives DateTime.MinValue, which parms
        /// writes back as "0". The photo, card and finger info are left untouched.
        /// </summary>
        public void fillData(DataRow row)
        {
            sid = row.intValue("WI");
            name = row.stringValue("NM");
            employeeID = row.intValue("NUM");
            gender = row.intValue("SEX") > 0;
            long bir = (long)row.ulongValue("BIR");
            birthday = bir > 0 ? CommonHandler.longToDateTime(bir.ToString("X")) : DateTime.MinValue;
            region = row.stringValue("RGN");
            company = row.stringValue("CP");
            department = row.stringValue("DPT");
            position = row.stringValue("WRK");
            address = row.stringValue("ADR");
            personID = row.stringValue("IDT");
            cellphone = row.stringValue("CPN");
            phone = row.stringValue("PHN");
            newCardId = (uint)row.ulongValue("CARD_NO");
            newFingerId = (uint)row.ulongValue("FINGER_CRC");
            Modified = row.intValue("MODIFIED");
            createDate = timeString(row, "ADDTIME");
            upDate = timeString(row, "UPDATETIME");
        }

        /// <summary>
        /// Keys are the parameter names used by updateEmployee and addNewEmployee, and null strings
        /// become empty ones. UPDATETIME is set to the current time on every call. The photo
        /// travels uuencoded under BIN_PHT into column PHT, and is empty when image is null.
        /// CARD_NO, FINGER_CRC and MODIFIED are not included, so saving never changes them.
        /// </summary>
        internal Dictionary<string, string> parms()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("WI", sid.ToString());
            dic.Add("NM", name ?? "");
            dic.Add("NUM", employeeID.ToString());
            dic.Add("SEX", gender ? "1" : "0");
            dic.Add("BIR", birthday == DateTime.MinValue ? "0" : CommonHandler.DateTimeTolong(birthday.Date).ToString());
            dic.Add("RGN", region ?? "");
            dic.Add("CP", company ?? "");
            dic.Add("DPT", department ?? "");
            dic.Add("WRK", position ?? "");
            dic.Add("ADR", address ?? "");
            dic.Add("IDT", personID ?? "");
            dic.Add("CPN", cellphone ?? "");
            dic.Add("PHN", phone ?? "");
            dic.Add("UPDATETIME", CommonHandler.DateTimeTolong(DateTime.Now).ToString());
            dic.Add("BIN_PHT", image == null ? "" : EncodeAndDecode.uuencode(image));
            return dic;
        }

        private Dictionary<string, string> wiParm()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("WI", sid.ToString());
            return dic;
        }

        /// <summary>
        /// Only a non-empty PHT is decoded; otherwise image keeps its current value.
        /// </summary>
        public void getImage()
        {
            DataTable table = SQLManagement.SendWithReceipt("select PHT from employee where WI=:WI", wiParm());
            if (table != null && table.Rows.Count > 0 && !string.IsNullOrEmpty(table.Rows[0][0].ToString()))
            {
                image = EncodeAndDecode.uudecode(table.Rows[0][0].ToString());
            }
            bGetImageAlready = true;
        }

        /// <summary>
        /// Reloads the basic fields for this sid. When no row is found, the object is left as it
        /// is.
        /// </summary>
        public void getCurrentEmpBaiceInfo()
        {
            DataTable table = SQLManagement.SendWithReceipt(string.Format("select {0} from employee where WI=:WI", Columns), wiParm());
            if (table != null && table.Rows.Count > 0)
            {
                fillData(table.Rows[0]);
            }
        }

        /// <summary>
        /// Overwrites every editable column, including the photo. getImage must therefore run
        /// first, or a null image writes an empty PHT.
        /// </summary>
        public bool updateEmployee()
        {
            return SQLManagement.SendWithNoReceipt("update employee set NM=:NM,NUM=:NUM,SEX=:SEX,BIR=:BIR,RGN=:RGN,CP=:CP,DPT=:DPT,WRK=:WRK,ADR=:ADR,IDT=:IDT,CPN=:CPN,PHN=:PHN,PHT=:BIN_PHT,UPDATETIME=:UPDATETIME where WI=:WI", parms());
        }

        public bool delete()
        {
            return SQLManagement.SendWithNoReceipt("delete from employee where WI=:WI", wiParm());
        }

        /// <summary>
        /// Builds one Finger per FingerAssign value, in enum order, and sets bAssign where
        /// fingerdata has a row with that fi. A failed query leaves every slot unassigned.
        /// </summary>
        public void getFingerList()
        {
            HashSet<int> assigned = new HashSet<int>();
            DataTable table = SQLManagement.SendWithReceipt("select fi from fingerdata where wi=:WI", wiParm());
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    assigned.Add(row.intValue("fi"));
                }
            }
            FingerList.Clear();
            foreach (FingerAssign assign in Enum.GetValues(typeof(FingerAssign)))
            {
                FingerList.Add(new Finger(assign) { bAssign = assigned.Contains((int)assign) });
            }
        }

        /// <summary>
        /// Returns the first ids row for this person and type, or null when there is none.
        /// </summary>
        private IDInfo loadInfo(IDType type)
        {
            Dictionary<string, string> dic = wiParm();
            dic.Add("IDTYPE", ((int)type).ToString());
            DataTable table = SQLManagement.SendWithReceipt("select first 1 * from ids where wi=:WI and idtype=:IDTYPE", dic);
            if (table != null && table.Rows.Count > 0)
            {
                IDInfo info = new IDInfo();
                info.fillData(table.Rows[0]);
                return info;
            }
            return null;
        }

        public void getCardInfo()
        {
            cardInfo = loadInfo(IDType.IDCard);
        }

        public void getFingerInfo()
        {
            fingerInfo = loadInfo(IDType.FingerID);
        }

        public void getICCardInfo()
        {
            icCardInfo = loadInfo(IDType.ICCard);
        }

        /// <summary>
        /// Loads each kind lazily and caches it on the matching property. A type with no row stays
        /// null, so it is queried again on the next call. Any type other than FingerID and ICCard
        /// selects the ID card.
        /// </summary>
        public void setCurrentInfo(IDType type)
        {
            if (type == IDType.FingerID)
            {
                if (fingerInfo == null) getFingerInfo();
                currentInfo = fingerInfo;
            }
            else if (type == IDType.ICCard)
            {
                if (icCardInfo == null) getICCardInfo();
                currentInfo = icCardInfo;
            }
            else
            {
                if (cardInfo == null) getCardInfo();
                currentInfo = cardInfo;
            }
        }

        /// <summary>
        /// 给人员绑定该类型的标识，已有则替换。
        /// </summary>
        public bool bindID(IDType type, long id)
        {
            Dictionary<string, string> dic = wiParm();
            dic.Add("IDTYPE", ((int)type).ToString());
            dic.Add("ID", id.ToString());
            // loss is reset to 0 on every bind.
            return SQLManagement.SendWithNoReceipt("update or insert into ids(wi,idtype,id,loss) values(:WI,:IDTYPE,:ID,0) matching(wi,idtype)", dic);
        }

        /// <summary>
        /// true selects the fingerprint id; false selects the ID card.
        /// </summary>
        public void setCurrentInfo(bool bFingerGroup)
        {
            setCurrentInfo(bFingerGroup ? IDType.FingerID : IDType.IDCard);
        }

        /// <summary>
        /// Returns an empty string when the value is valid. A blank optional field passes without
        /// the length or character checks. Otherwise a true result from checkLetterLength gives the
        /// length error, and after that the character-set check runs.
        /// </summary>
        private static string checkText(string value, string label, int max, bool required)
        {
            if (string.IsNullOrWhiteSpace(value))
                return required ? label + "不可为空" : string.Empty;
            if (CommonHandler.checkLetterLength(value, max))
                return label + CommonHandler.LettersLengthEroor;
            if (!RegexPlus.checkRegularLetters(value))
                return label + CommonHandler.RegularLettersError;
            return string.Empty;
        }

        public string checkName() { return checkText(name, "姓名", 20, true); }
        public string checkRegion() { return checkText(region, "区域", 50, false); }
        public string checkCompany() { return checkText(company, "单位", 50, false); }
        public string checkDepartment() { return checkText(department, "部门", 50, false); }
        public string checkPosition() { return checkText(position, "职务", 50, false); }
        public string checkAddress() { return checkText(address, "住址", 100, false); }

        /// <summary>
        /// Blank values pass; this check and the two below test only filled fields.
        /// </summary>
        public string checkPersonId()
        {
            if (!string.IsNullOrWhiteSpace(personID) && !RegexPlus.checkPersonID(personID))
                return "身份证号码格式不正确";
            return string.Empty;
        }

        public string checkTelePhone()
        {
            if (!string.IsNullOrWhiteSpace(phone) && !RegexPlus.checkTelePhone(phone))
                return "联系电话格式不正确";
            return string.Empty;
        }

        public string checkCellPhone()
        {
            if (!string.IsNullOrWhiteSpace(cellphone) && !RegexPlus.checkCellPhone(cellphone))
                return "手机号码格式不正确";
            return string.Empty;
        }
    }

    public class EmployeeManagement
    {
        /// <summary>
        /// condition is appended after "from employee" as raw SQL, so it can carry a join, a where
        /// clause or an order by. A failed query yields an empty list.
        /// </summary>
        private List<Employee> query(string condition, Dictionary<string, string> parms = null)
        {
            List<Employee> list = new List<Employee>();
            DataTable table = SQLManagement.SendWithReceipt(string.Format("select {0} from employee {1}", Employee.Columns, condition), parms);
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    Employee emp = new Employee();
                    emp.fillData(row);
                    list.Add(emp);
                }
            }
            return list;
        }

        /// <summary>
        /// Builds a single named parameter; the value is sent as its ToString text.
        /// </summary>
        private static Dictionary<string, string> parm(string name, object value)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add(name, value.ToString());
            return dic;
        }

        public void getAllEmployee(List<Employee> list)
        {
            list.Clear();
            list.AddRange(query("order by employee.WI"));
        }

        /// <summary>
        /// Loads all IC-card ids first and keeps only the first row per person. It then attaches
        /// that row to each employee returned by the filtered query. sqlCondition is placed before
        /// the order by.
        /// </summary>
        public void getAllEmployee(IList<object> list, string sqlCondition)
        {
            list.Clear();
            Dictionary<int, IDInfo> icCards = new Dictionary<int, IDInfo>();
            DataTable table = SQLManagement.SendWithReceipt("select * from ids where idtype=:IDTYPE", parm("IDTYPE", (int)IDType.ICCard));
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    IDInfo info = new IDInfo();
                    info.fillData(row);
                    if (!icCards.ContainsKey(row.intValue("wi")))
                        icCards.Add(row.intValue("wi"), info);
                }
            }
            foreach (Employee emp in query(sqlCondition + " order by employee.WI"))
            {
                if (icCards.ContainsKey(emp.sid))
                    emp.icCardInfo = icCards[emp.sid];
                list.Add(emp);
            }
        }

        /// <summary>
        /// The left joins give one row per employee and reachable device, so rows are merged by WI:
        /// the first row builds the Employee and later rows only add their device name. For
        /// example, rows (5,"A"), (5,"B"), (5,"A") give PermissionInformation "A,B". An employee
        /// with no device keeps null.
        /// </summary>
        public void getAllEmployeeWithDevInfo(IList<object> list, string sqlCondition)
        {
            list.Clear();
            DataTable table = SQLManagement.SendWithReceipt(string.Format("select {0},device.dnm from employee left join TUNNEL_PRI on TUNNEL_PRI.wi=employee.wi " +
                "left join ACCESS_TUNNEL on ACCESS_TUNNEL.TUNNEL_ID=TUNNEL_PRI.TUNNEL_ID left join device on device.di=ACCESS_TUNNEL.di {1} order by employee.WI", Employee.Columns, sqlCondition));
            if (table != null)
            {
                Dictionary<int, Employee> dic = new Dictionary<int, Employee>();
                foreach (DataRow row in table.Rows)
                {
                    Employee emp;
                    if (!dic.TryGetValue(row.intValue("WI"), out emp))
                    {
                        emp = new Employee();
                        emp.fillData(row);
                        dic.Add(emp.sid, emp);
                        list.Add(emp);
                    }
                    string dnm = row.stringValue("dnm");
                    if (!string.IsNullOrEmpty(dnm) && (emp.PermissionInformation == null || !emp.PermissionInformation.Split(',').Contains(dnm)))
                        emp.PermissionInformation = emp.PermissionInformation == null ? dnm : emp.PermissionInformation + "," + dnm;
                }
            }
        }

        public void getAllEmployeeWithCardIdNotNull(List<Employee> list)
        {
            list.Clear();
            list.AddRange(query("where employee.CARD_NO>0"));
        }

        public Employee getEmployeeByEmployeeCardid(long card)
        {
            return query("where employee.CARD_NO=:CARD_NO", parm("CARD_NO", card)).FirstOrDefault();
        }

        public Employee getEmployeeByEmployeeId(int num)
        {
            return query("where employee.NUM=:NUM", parm("NUM", num)).FirstOrDefault();
        }

        /// <summary>
        /// Matches the id in an ids row of any type and returns the first matching employee, or
        /// null.
        /// </summary>
        public Employee getEmployeeByID(long id)
        {
            return query("join ids on ids.wi=employee.wi where ids.id=:ID", parm("ID", id)).FirstOrDefault();
        }

        public Employee getEmployeeByIDWithIDInfo(long id, IDType type)
        {
            Dictionary<string, string> dic = parm("ID", id);
            dic.Add("IDTYPE", ((int)type).ToString());
            // Employee and ids columns come back in one row, so the same row fills both the
            // employee and its currentInfo.
            DataTable table = SQLManagement.SendWithReceipt(string.Format("select {0},ids.id,ids.idtype,ids.loss from employee join ids on ids.wi=employee.wi where ids.id=:ID and ids.idtype=:IDTYPE", Employee.Columns), dic);
            if (table != null && table.Rows.Count > 0)
            {
                Employee emp = new Employee();
                emp.fillData(table.Rows[0]);
                emp.currentInfo = new IDInfo();
                emp.currentInfo.fillData(table.Rows[0]);
                return emp;
            }
            return null;
        }

        /// <summary>
        /// 下一个可用工号；人数已达上限时为-1。
        /// </summary>
        public int getMaxWorkNum()
        {
            // Example: 3 employees whose highest NUM is 7 give 8, provided 3 is below
            // MaxAccessUser. An empty table gives a count of 0 and a null max, which prints as
            // empty text, so the result is 1. A failed query also returns -1.
            DataTable table = SQLManagement.SendWithReceipt("select count(*),max(NUM) from employee");
            if (table == null || table.Rows.Count == 0)
                return -1;
            int count = int.Parse(table.Rows[0][0].ToString());
            if (count >= EnvironmentInfo.MaxAccessUser)
                return -1;
            string max = table.Rows[0][1].ToString();
            return string.IsNullOrWhiteSpace(max) ? 1 : int.Parse(max) + 1;
        }

        public bool addNewEmployee(Employee emp)
        {
            Dictionary<string, string> dic = emp.parms();
            // ADDTIME copies UPDATETIME, so both hold the same moment. WI comes from emp.sid, so
            // the caller chooses the key.
            dic.Add("ADDTIME", dic["UPDATETIME"]);
            return SQLManagement.SendWithNoReceipt("insert into employee(WI,NM,NUM,SEX,BIR,RGN,CP,DPT,WRK,ADR,IDT,CPN,PHN,PHT,ADDTIME,UPDATETIME) " +
                "values(:WI,:NM,:NUM,:SEX,:BIR,:RGN,:CP,:DPT,:WRK,:ADR,:IDT,:CPN,:PHN,:BIN_PHT,:ADDTIME,:UPDATETIME)", dic);
        }
    }
}
