/*
 * Singleton lookup that reads one ACCESS_SPECIAL row for an access device. It selects the
 * single-person (id 2) or combination (id 1) configuration by the device's sid.
 */
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using System.Data;

namespace TorriMex.ServiceOperation.AccessSystem
{
    /// <summary>
    /// 设备特殊作管理
    /// </summary>
    public class AccessSpecialManagement
    {
        public static readonly AccessSpecialManagement Instance = new AccessSpecialManagement();

        private AccessSpecialManagement() { }



        /// <summary>
        /// 获取某个门禁的单人操作 
        /// </summary>
        /// <param name="dev">门禁设备</param>
        /// <returns></returns>
        public AccessSpecial getSingleByDevice(AccessDevice dev)
        {
            // dev must not be null, because its sid is read directly.
            return getBydiAndId(2, dev.sid);
        }
        /// <summary>
        /// 获取某个门禁的组合操作 
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public AccessSpecial getComboByDevice(AccessDevice dev)
        {
            return getBydiAndId(1, dev.sid);
        }

        private AccessSpecial getBydiAndId(int id, int di)
        {
            string cmd = string.Format("SELECT *  FROM ACCESS_SPECIAL  where id={0} and di={1}", id, di);
            DataTable dt = SQLManagement.SendWithReceipt(cmd);
            // A null table or zero rows yields null. When several rows match, only the first is
            // used. The returned object's dev property is not set here.
            if (dt != null && dt.Rows.Count > 0)
            {
                AccessSpecial asp = new AccessSpecial();
                asp.fillData(dt.Rows[0]);
                return asp;
            }
            else
                return null;
        }
    }
}
