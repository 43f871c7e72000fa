/*
 * Loads the password records of one access device from the access_pwd table, and passes update
 * statements through to the database helper.
 */
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using System.Collections.Generic;
using System.Data;

namespace TorriMex.ServiceOperation.AccessSystem
{
    /// <summary>
    /// 密码管理类
    /// </summary>
    public class AccessPasswordManagement
    {
        /// <summary>
        /// 根据门禁设备di，获取公共密码
        /// </summary>
        /// <param name="passwordList"></param>
        /// <param name="acc">门禁设备</param>
        /// <returns></returns>
        public void GetAccessPswByDi(IList<AccessPassword> passwordList, AccessDevice acc)
        {
            // A null device returns at once without clearing the list, so the caller's previous
            // entries survive.
            if (acc == null)
                return;
            passwordList.Clear();
            //根据门禁设备id获取密码
            string cmd = string.Format("select * from access_pwd  where di={0}", acc.sid);
            DataTable dtInfo = SQLManagement.SendWithReceipt(cmd);
            // Only a result of exactly two rows is accepted. Any other count leaves the list empty
            // after the Clear above. Each accepted row becomes an AccessPassword bound to acc.
            if (dtInfo.Rows.Count == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    AccessPassword ap = new AccessPassword();
                    ap.controller = acc;
                    ap.fillData(dtInfo.Rows[i]);
                    passwordList.Add(ap);
                }

            }
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="cmd">修改密码的语句</param>
        /// <returns>是否修改成功</returns>
        public bool updatePassword(string cmd)
        {
            return SQLManagement.SendWithNoReceipt(cmd);
        }
    }
}
