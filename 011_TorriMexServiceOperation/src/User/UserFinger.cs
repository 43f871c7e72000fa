/*
 * Manages user accounts, role permissions and stored finger data in the database through
 * SQLManagement. UserFinger maps one USERFINGER row. UserInfo holds one usr row and runs its own
 * insert, update and delete statements. UserPriModel maps one USERROLEPRI row and checks whether
 * the current clock time falls in its window. UserManagement is a singleton reached through
 * Instance; it builds UserInfo objects from query rows, checks names and passwords, and keeps an
 * in-memory list of finger rows that loadAllFinger fills and that addUserFinger and dltUserFinger
 * keep in step with the table.
 */
using DalsaVo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TorriMex.Basic;
using TorriMex.ServiceOperation.User;
//! \brief 用户管理命名空间


namespace TorriMex.ServiceOperation.User
{
    public class UserFinger:IFillData
    {
        public UserFinger()
        {
        }

        public int ui { get; set; }
        public int fi { get; set; }
        public byte[] data { get; set; }

        /// <summary>
        /// Throws if ui or fi is not an integer string. fd is stored as text and is turned back
        /// into bytes by uudecode, the counterpart of the uuencode call in addUserFinger.
        /// </summary>
        public void fillData(DataRow row)
        {
            ui = int.Parse(row["ui"].ToString());
            fi = int.Parse(row["fi"].ToString());
            data = EncodeAndDecode.uudecode(row["fd"].ToString());
        }
    }
    //! \brief 用户管理
    public class UserManagement
    {
         /// <summary>
         /// Cache of finger rows shared by getAllFingerList, addUserFinger and dltUserFinger. It
         /// stays empty until loadAllFinger runs or a finger is added.
         /// </summary>
         List<UserFinger> allFinger = new List<UserFinger>();

        /// <summary>
        /// The constructor is private, so the static Instance field is the only instance.
        /// </summary>
        private UserManagement()
        {
        }
        /// <summary>
        /// 根据用户名查找用户
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public UserInfo getUserByUserName(string name)
        {
            UserInfo userinfo = null;
            // A null or empty name skips the query and returns null. Otherwise escapeSql doubles
            // any single quotes, and only the first matching row is used.
            if (!String.IsNullOrEmpty(name))
            {
                DataTable returnDT = SQLManagement.SendWithReceipt("select * from usr where unm='" + UserInfo.escapeSql(name) + "'");
                if (returnDT.Rows.Count > 0)
                {
                    userinfo = getInfo(returnDT.Rows[0]);

                }
            }
            return userinfo;
        }
        /// <summary>
        /// 检查用户名是否合法
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string checkUserName(string str)
        {
            // Returns null when the name is acceptable and an error message otherwise. The checks
            // run in this order: empty, then the character rule, then the length.
            string error = null;

            if (string.IsNullOrEmpty(str))
                error = "用户名不能为空";
            else

            {

                if (!DalsaVo.Text.RegexPlus.checkRegularLetters(str))
                {
                    error = "用户名" + DalsaVo.CommonHandler.RegularLettersError;
                    return error;
                }
                // Length is counted in encoded bytes under Encoding.Default, not in characters, so
                // a character that encodes to two bytes uses two of the 20.
                if (Encoding.Default.GetByteCount(str) > 20) error = "用户名长度过长";
            }
            return error;
        }
        /// <summary>
        /// 检查密码是否合法
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string checkPassword(string str)
        {
            // Uses the same checks and message pattern as checkUserName, applied to a password;
            // null means valid.
            string error = null;

            if (string.IsNullOrEmpty(str))
                error = "密码不能为空";
            else
            {

                if (!DalsaVo.Text.RegexPlus.checkRegularLetters(str))
                {
                    error = "密码" + DalsaVo.CommonHandler.RegularLettersError;
                    return error;
                }

                if (Encoding.Default.GetByteCount(str) > 20) error = "密码长度过长";
            }
            return error;
        }
        /// <summary>
        /// 根据用户ID查找用户
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public UserInfo findUserById(int userId)
        {
            // userId is an int, so formatting it into the query cannot add quotes. A null table or
            // a table with no rows gives null.
            DataTable returnDT = SQLManagement.SendWithReceipt(string.Format("select * from usr where ui='{0}' ", userId));
            if (returnDT != null && returnDT.Rows.Count > 0)
            {
                return getInfo(returnDT.Rows[0]);
            }
            return null;
        }
        /// <summary>
        /// 获得用户信息
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private UserInfo getInfo(DataRow row)
        {
            if (row == null) return null;
            UserInfo info = new UserInfo();
            info.username = row["unm"].ToString();
            // byte.Parse throws OverflowException when ui is above 255, because sid is a byte.
            info.sid = byte.Parse(row["ui"].ToString());
            info.password = row["psw"].ToString();
            // Only a VERIFY_OTHER value of 1 counts as true.
            info.verifyOther = DalsaVo.DataRowExtension.intValue(row,"VERIFY_OTHER") == 1;
            // The enum cast does not validate, so a rht value outside UserPrivilege is kept as it
            // is.
            info.level = (UserPrivilege)int.Parse(row["rht"].ToString().Trim());
            info.Online = CommonHandler.intToBool(byte.Parse(row["onl"].ToString()));
            return info;
        }
        /// <summary>
        /// 获得所有类型的人员信息
        /// </summary>
        /// <param name="userList"></param>
        public void getAllUser(IList<object> userList)
        {
            // The caller's list is cleared first, so it ends up holding only the rows from this
            // query.
            userList.Clear();
            DataTable dt = SQLManagement.SendWithReceipt("select * from usr ");
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                // The row named admin is skipped unless EnvironmentInfo.username is also admin.
                UserInfo info = getInfo(dt.Rows[i]);
                //普通用户看不到admin
                if (info.username.Equals("admin") && EnvironmentInfo.username != "admin") continue;
                userList.Add(info);
            }

        }
        /// <summary>
        /// 新建用户
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int addUser(string username, string password, int level)
        {
            // Return codes are 0 added, 1 limit reached, 2 name already present and 3 insert
            // failed. The name check runs first, so a duplicate name returns 2 even when the limit
            // is also reached.
            List<object> lstAll = new List<object>();
            getAllUser(lstAll);
            foreach(UserInfo user in lstAll) {
                if(user.username == username) return 2;
            }

            // Example: with MaxUserCount 10 and 10 users listed, the method returns 1 before any
            // insert.
            if (lstAll.Count >= EnvironmentInfo.MaxUserCount)
                return 1;
            UserInfo info = new UserInfo();
            info.username = username.Trim();
            info.password = password;
            info.level = (UserPrivilege)level;
            // AddUser writes the createMD5 form of the password, not the text passed in here.
            if (!info.AddUser())
                return 3;

            return 0;
        }
        /// <summary>
        /// 用户验证
        /// </summary>
        /// <param name="username"></param>
        /// <param name="passwd"></param>
        /// <returns></returns>
        public int verifyUser(string username, string passwd)
        {
            int returnDT = 0;


            // The password goes through the same createMD5 call that AddUser and
            // updateUserPassword use when storing psw. requestLogin's result is returned
            // unchanged.
            returnDT = Basic.SQLManagement.requestLogin(username, EncodeAndDecode.createMD5(passwd));


            return returnDT;

        }

        //! \brief 找到所有权限
        public List<UserPriModel> getAllPriMode()
        {
            // Returns an empty list, not null, when the query gives no rows.
            List<UserPriModel> pris = new List<UserPriModel>();
            DataTable returnDT = SQLManagement.SendWithReceipt("select * from  USERROLEPRI");
            if (returnDT != null && returnDT.Rows.Count > 0)
            {
                foreach (DataRow row in returnDT.Rows)
                {
                    var pri = new UserPriModel();
                    pri.fillData(row);
                    pris.Add(pri);
                }
            }
            return pris;
        } 
        /// <summary>
        /// 获得所有指静脉
        /// </summary>
        /// <returns></returns>
        public List<FingerFinder> getAllFingerList()
        {
            //如果缓存为空，则加载
            if(allFinger.Count ==0) {
                // Because an empty cache triggers this load, a table with no finger rows is
                // queried again on every call.
                loadAllFinger();
            }

            // Each FingerFinder takes ui as its id and refers to the cached byte array itself, not
            // a copy.
            List<FingerFinder> ret = new List<FingerFinder>();
            foreach(UserFinger uf in allFinger){
                FingerFinder f = new FingerFinder();
                f.id = uf.ui;
                f.data = uf.data;
                ret.Add(f);
            }
            return ret;
        }

        //! \brief 加载所有指静脉
        public void loadAllFinger()
        {

            // Clearing first makes a reload replace the cache instead of adding to it.
            allFinger.Clear();
            DataTable returnDT = SQLManagement.SendWithReceipt("select * from  USERFINGER");
            if (returnDT != null && returnDT.Rows.Count > 0)
            {
                foreach (DataRow row in returnDT.Rows)
                {
                    var uf = new UserFinger();
                    uf.fillData(row);
                        allFinger.Add(uf);

                }
            }

        }

        public bool addUserFinger(int userId,byte[] data)
        {
            // Any existing rows for the user are deleted first, and the insert runs only if that
            // delete succeeds. If the insert then fails, the method returns false and the deleted
            // rows are not put back.
            if (SQLManagement.SendWithNoReceipt("delete from  USERFINGER where ui=" + userId))
            {
                // fi is always written as 1. The data goes in as the bound parameter BIN_DATA,
                // which holds the uuencode text, instead of being placed inside the SQL string.
                string strsql = string.Format("insert into USERFINGER(ui, fi, fd) values({0},1 ,:BIN_DATA)", userId);
                var parameters = new Dictionary<string, string> { { "BIN_DATA", EncodeAndDecode.uuencode(data) } };
                if (SQLManagement.SendWithNoReceipt(strsql,parameters))
                {

                    // Earlier cache entries for this ui are dropped, so the cache ends up holding
                    // one entry for the user.
                    allFinger.RemoveAll(r => r.ui == userId);
                    var uf = new UserFinger();
                    uf.ui = userId;
                    uf.fi = 1;
                    // The cache keeps its own copy, so later changes to the caller's array do not
                    // change it.
                    byte[] copyData = new byte[data.Length];
                    Array.Copy(data, copyData, copyData.Length);
                    uf.data = copyData;
                    allFinger.Add(uf);

                    return true;
                }

            }
         
            return false;
        }


        public bool dltUserFinger(int userId)
        {
            // Negative ids are rejected before any query runs.
            if (userId < 0)
                return false;
            var b = SQLManagement.SendWithNoReceipt(string.Format("delete FROM USERFINGER where ui = {0}", userId));
            if (b && allFinger != null)
            {
                if (allFinger != null)
                {
                    // Only the first cached entry with this ui is removed.
                    var f = allFinger.Find(userFinger => userFinger.ui == userId);
                    if (f!=null)
                    {
                        allFinger.Remove(f);
                    }
                }
                // The device copy is removed only when the device opens. The return value reflects
                // the database delete alone.
                if (Sysania.Device.DeviceConfig.Instance.device.Open())
                {
                    Sysania.Device.DeviceConfig.Instance.device.dltFingerByUserId(userId);
                }
            }
            return b;
        }

        public static readonly UserManagement Instance = new UserManagement();
    }


    //! \brief 用户信息
    public class UserInfo
    {
        //! \brief 用户唯一ID
        public byte sid { get; set; }
        //! \brief 是否是超级用户
        public bool SuperUser { get { return username == "admin"; } }
        //! \brief 转义SQL字符串中的单引号
        internal static string escapeSql(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, so it's
            // becomes it''s; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
        //! \brief 添加用户
        public bool AddUser()
        {
            // The password is stored in its createMD5 form and the level as its integer value.
            return SQLManagement.SendWithNoReceipt(string.Format("insert into USR(unm,psw,rht) values('{0}','{1}',{2})", escapeSql(username), EncodeAndDecode.createMD5(password), (int)level));
        }
        //! \brief 删除用户
        public bool deleteUser()
        {
            return SQLManagement.SendWithNoReceipt("delete from usr where unm='" + escapeSql(username) + "'");
        }
        //! \brief 修改用户级别
        public bool updateUserLevel()
        {
            // {0} is the level, {2} is the verifyOther flag written as 1 or 0, and {1} is the
            // escaped name that picks the row.
            return SQLManagement.SendWithNoReceipt(string.Format("update usr set rht={0},verify_other={2} where unm='{1}'", (int)level, escapeSql(username), verifyOther?1:0));
        }
        //! \brief 检查用户名是否合法
        public string checkUserName()
        {
            // Uses the same checks and messages as UserManagement.checkUserName, applied to this
            // object's username; null means valid.
            string error = null;
            if (string.IsNullOrEmpty(username))
                error = "用户名不能为空";
            else
            {
                if (!DalsaVo.Text.RegexPlus.checkRegularLetters(username))
                {
                    error = "用户名" + DalsaVo.CommonHandler.RegularLettersError;
                    return error;
                }
                if (Encoding.Default.GetByteCount(username) > 20) error = "用户名长度过长";
            }
            return error;
        }
        //! \brief 检查密码是否合法
        public string checkPassword()
        {
            // Uses the same checks and messages as UserManagement.checkPassword, applied to this
            // object's password.
            string error = null;
            if (string.IsNullOrEmpty(password))
                error = "密码不能为空";
            else
            {
                if (!DalsaVo.Text.RegexPlus.checkRegularLetters(password))
                {
                    error = "密码" + DalsaVo.CommonHandler.RegularLettersError;
                    return error;
                }

                if (Encoding.Default.GetByteCount(password) > 20) error = "密码长度过长";
            }
            return error;
        }
        //! \brief 修改用户密码
        public bool updateUserPassword()
        {
            // Only psw changes; the row is chosen by the escaped username.
            return SQLManagement.SendWithNoReceipt(string.Format("update usr set psw='{0}' where unm='{1}'", EncodeAndDecode.createMD5(password), escapeSql(username)));
        }
        //! \brief 用户名
        public string username { get; set; }
        public string verifyOtherString { get { return verifyOther ? "是" : "否"; } }
        //! 是否需要其他人二次验证
        public bool verifyOther { get; set; }
        //! \brief 密码
        public string password { get; set; }
        //! \brief 权限
        public UserPrivilege level { get; set; }
        //! \brief 权限级别名称
        public string levelString { get { return DalsaVo.EnumToString.GetName(level); } }
        public int monitorMask { get; set; }

        //! \brief 判断是否是当前用户
        public bool IsCurrentUser { get {
             // When the current user is admin, every UserInfo counts as current; otherwise the
             // names must match exactly.
             if (EnvironmentInfo.username == "admin") return true;
            return username == EnvironmentInfo.username; } }

        public UserInfo() { }
        //! \brief 是否在线
        public bool Online { get; set; }
    }
    //! \brief 权限
    [Serializable]
    public class UserPriModel:DalsaVo.IFillData
    {
        public UserPrivilege pri { get; set; }
        //! \brief 集中操作权限
        public PriType centerPri { get; set; }
        //! \brief 本地操作权限
        public PriType priType { get; set; }
        //! \brief 起始时间
        public DateTime startTime { get; set; }
        //! \brief 结束时间
        public DateTime endTime { get; set; }

        public bool InTime() {
                // Times are compared as HHmmss integers, so 08:30:00 becomes 83000 and only the
                // time of day matters.
                int now = int.Parse(DateTime.Now.ToString("HHmmss"));
                int start = int.Parse(startTime.ToString("HHmmss"));
                int end = int.Parse(endTime.ToString("HHmmss"));

                // When start is before end, a time is inside if start <= now <= end, with both
                // ends included.
                if(start < end) {
                    if(now >= start && now <= end) return true;
                }
                else if (start > end) {
                    // When start is after end, the window wraps past midnight: with start 220000
                    // and end 060000, 230000 and 050000 are inside and 120000 is not.
                    if ((now >= start && now < 240000) || (now > 0 && now <= end)) return true;
                }
                else
                {
                    // Equal start and end mean no restriction, so every time is inside.
                    return true;
                }
                return false; 
        }

        public void fillData(DataRow row)
        {
            pri = (UserPrivilege)(int.Parse(row["ROLEID"].ToString()));
            priType= (PriType)(int.Parse(row["ROLEPRI"].ToString()));
            centerPri = (PriType)(int.Parse(row["CROLEPRI"].ToString()));
            // Each column must hold exactly six HHmmss digits; the value is joined to today's
            // date, and ParseExact throws FormatException otherwise. InTime and update use only
            // the time part.
            startTime = DateTime.ParseExact(string.Format("{0}{1}",DateTime.Today.ToString("yyyyMMdd"), row["CSTARTTIME"].ToString()), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            endTime =DateTime.ParseExact(string.Format("{0}{1}",DateTime.Today.ToString("yyyyMMdd"), row["CENDTIME"].ToString()), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
        }
        public string userPriName
        {
            get
            {
                return DalsaVo.EnumToString.GetName(pri);
            }
        }

        public string priTypeName
        {
            get
            {
                return DalsaVo.EnumToString.GetName(priType);
            }
        }

        public string centerPriTypeName
        {
            get
            {
                return DalsaVo.EnumToString.GetName(centerPri);
            }
        }
        //! \brief 修改数据库中的权限
        public bool update()
        {
            // Writes both permission types and the time window back as HHmmss strings, choosing
            // the row by the integer value of pri.
            return SQLManagement.SendWithNoReceipt(string.Format("update  USERROLEPRI set ROLEPRI={0},CROLEPRI={1},CSTARTTIME='{2}',CENDTIME='{3}'  where ROLEID={4} ",(int)priType,(int)centerPri,startTime.ToString("HHmmss"),endTime.ToString("HHmmss")  ,(int) pri));
       }
    }
}
