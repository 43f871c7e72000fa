/*
 * Holds the menu permission table and the current user's privilege, and answers whether a menu
 * item or region-tree item is enabled. A single shared instance loads the table from a serialized
 * file under the config path when the class is first used, and falls back to a built-in table. pri
 * is set from outside and read by both queries and by DragSourceBehaviour.
 */
using System.Collections.Generic;
using System.IO;
using DalsaVo.Serializ;
using TorriMex.Module.MainFrame.ViewModels;
using TorriMex.ServiceOperation.User;

namespace TorriMex.Module.MainFrame
{
    public class ButtonEnableManagement
    {
        public static readonly ButtonEnableManagement Instance = new ButtonEnableManagement();

        private readonly string fileName = Path.Combine(DalsaVo.ApplicationFilePath.configPath, "ebuton");

        private ButtonEnableManagement()
        {
            if (File.Exists(fileName))
                UserPri = new SerializObject().DeSerialize<Dictionary<string, UserTypeWithPri>>(fileName);
            // The default table is built when the file is absent or can't be read; keys must match
            // the menu item text exactly.
            if (UserPri == null)
            {
                UserPri = new Dictionary<string, UserTypeWithPri>();
                UserPri.Add("用户管理", new UserTypeWithPri { User = false, SeniorUser = false });
                UserPri.Add("修改登录密码", new UserTypeWithPri {User = true, SeniorUser = true});
                UserPri.Add("门禁管理", new UserTypeWithPri {User = false, SeniorUser = true});
                UserPri.Add("防护舱管理", new UserTypeWithPri {User = false, SeniorUser = true});
                UserPri.Add("统计管理", new UserTypeWithPri {User = false, SeniorUser = true});
                UserPri.Add("系统设置", new UserTypeWithPri {User = true, SeniorUser = true});
                UserPri.Add("帮助", new UserTypeWithPri {User = true, SeniorUser = true});
                UserPri.Add("数据字典", new UserTypeWithPri { User = true, SeniorUser = true });
            }
        }

        /// <summary>
        /// Maps menu item text to whether the User and SeniorUser groups may use that item.
        /// </summary>
        public Dictionary<string,UserTypeWithPri> UserPri { get; private set; }

        /// <summary>
        /// Read on every permission query, so a change takes effect on the next call.
        /// </summary>
        public UserPrivilege pri { get; set; }



        /// <summary>
        /// 功能菜单项权限
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool MenuItemHavePri(string item)
        {
            // 异常用户 gets every item except 修改登录密码 and never consults the table.
            if (pri == UserPrivilege.异常用户)
            {
                if (item == "修改登录密码")
                    return false;
                return true;
            }
            UserTypeWithPri note = null;
            this.UserPri.TryGetValue(item, out note);
            // Items missing from the table are disabled for every other privilege.
            if (note == null)
                return false;
            // 高级管理员 uses the SeniorUser flag and every other privilege falls through to User; with
            // the default table, 门禁管理 is allowed for 高级管理员 and denied otherwise.
            if (pri == UserPrivilege.高级管理员)
                return note.SeniorUser;
            return note.User;
        }




        /// <summary>
        /// 区域树右键菜单项权限
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool RegionTreeMenuItemHavePri(string item)
        {
            // Only 工作人员 is restricted, and only to these four items; every other privilege gets
            // all region-tree items.
            if (pri == UserPrivilege.工作人员)
            {
                if (item == "设备控制" || item == "监控管理" || item == "IP对讲管理" || item == "打开监控")
                    return true;
                else
                    return false;
            }
            return true;
        }
    }
}
