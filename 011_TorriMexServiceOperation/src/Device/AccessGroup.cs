/*
 * Holds the group type of each of one access controller's fifteen tunnels, which are five card
 * (r), five fingerprint (f) and five IC (ic). fillData loads them from a data row, and update
 * writes them back to the access_group row whose di matches.
 */
using DalsaVo;
using TorriMex.Basic;
using System.Data;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 门禁组
    /// </summary>
    public class AccessGroup:IFillData
    {
        /// <summary>
        /// 门禁控制器编号
        /// </summary>
        public int di {set;get;}
        /// <summary>
        /// 通道1设置类型
        /// </summary>
        public GroupType r1 { set; get; }
        public GroupType r2 { set; get; }
        public GroupType r3 { set; get; }
        public GroupType r4 { set; get; }
        public GroupType r5 { set; get; }

        public GroupType f1 { set; get; }
        public GroupType f2 { set; get; }
        public GroupType f3 { set; get; }
        public GroupType f4 { set; get; }
        public GroupType f5 { set; get; }

        public GroupType ic1 { set; get; }
        public GroupType ic2 { set; get; }
        public GroupType ic3 { set; get; }
        public GroupType ic4 { set; get; }
        public GroupType ic5 { set; get; }

        /// <summary>
        ///  从数据库记录初始化类的属性值
        /// </summary>
        /// <param name="row">记录</param>
        public void fillData(DataRow row)
        {
            // Every column must be present and hold integer text. A missing column makes the row
            // indexer throw, and a DBNull value, which ToString turns into empty text, or
            // non-numeric text makes int.Parse throw. Either way the fill stops partway, with the
            // earlier properties already set.
            di=int.Parse(row["di"].ToString());
            r1 = (GroupType)int.Parse(row["r1"].ToString());
            r2 = (GroupType)int.Parse(row["r2"].ToString());
            r3 = (GroupType)int.Parse(row["r3"].ToString());
            r4 = (GroupType)int.Parse(row["r4"].ToString());
            r5 = (GroupType)int.Parse(row["r5"].ToString());
            f1 = (GroupType)int.Parse(row["f1"].ToString());
            f2 = (GroupType)int.Parse(row["f2"].ToString());
            f3 = (GroupType)int.Parse(row["f3"].ToString());
            f4 = (GroupType)int.Parse(row["f4"].ToString());
            f5 = (GroupType)int.Parse(row["f5"].ToString());
            ic1 = (GroupType)int.Parse(row["ic1"].ToString());
            ic2 = (GroupType)int.Parse(row["ic2"].ToString());
            ic3 = (GroupType)int.Parse(row["ic3"].ToString());
            ic4 = (GroupType)int.Parse(row["ic4"].ToString());
            ic5 = (GroupType)int.Parse(row["ic5"].ToString());
        }

        /// <summary>
        /// 更新门禁组
        /// </summary>
        /// <returns>是否成功</returns>
        public virtual bool update()
        {
            bool rst = false;

            // di is placeholder 0, and the fifteen types follow as 1 to 15 in r, f, ic order. Each
            // enum is cast to byte before formatting.
            rst = SQLManagement.SendWithNoReceipt(string.Format(
                              "update access_group set r1={1},r2={2},r3={3},r4={4},r5={5},f1={6},f2={7},f3={8},f4={9},f5={10},ic1={11},ic2={12},ic3={13},ic4={14},ic5={15} where di={0}",
                              di,(byte)r1, (byte)r2, (byte)r3, (byte)r4, (byte)r5, (byte)f1, (byte)f2, (byte)f3, (byte)f4, (byte)f5, (byte)ic1, (byte)ic2, (byte)ic3, (byte)ic4, (byte)ic5),
                              30000);

            return rst;
        }
    }
}
