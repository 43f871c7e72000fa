/*
 * Models an access controller with five doors, each built from a database row together with the
 * anti-tailgate type and a tunnel number derived from the ID type. fillData must run before
 * haveValidTunnel or refreshGroupTunnel, since both read the door objects. When NewVersion is set,
 * getAccessGroup loads the five group types for the controller's ID type, querying until a row is
 * found, and refreshGroupTunnel then disables every door whose group does not match the given
 * group.
 */
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using System.Data;
using System.Linq;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 门禁控制器
    /// </summary>
    public class AccessDeviceInAccessSystem : DeviceBasic
    {
        private IDType idtype;
        /// <summary>
        /// Set by fillGroupData; it stops getAccessGroup from querying again.
        /// </summary>
        private bool groupGeted = false;
        public AccessDeviceInAccessSystem(IDType idType)
        {
            deviceType = DeviceType.AccessController;
            idtype = idType;
        }

        /// <summary>
        /// 反潜设备类型
        /// </summary>
        public TailgateSystem tailgateType { get; set; }
        /// <summary>
        /// 门1
        /// </summary>
        public Door door1 { get; set; }
        /// <summary>
        /// 门2
        /// </summary>
        public Door door2 { get; set; }
        /// <summary>
        /// 门3
        /// </summary>
        public Door door3 { get; set; }
        /// <summary>
        /// 门4
        /// </summary>
        public Door door4 { get; set; }
        /// <summary>
        /// 门5
        /// </summary>
        public Door door5 { get; set; }

        /// <summary>
        /// 指示该设备是否存在有效的门
        /// </summary>
        public bool haveValidTunnel
        {
            get
            {
                // False only when all five doors are disabled; any enabled door makes it true.
                if (door1.doorType == DoorType.Disable && 
                    door2.doorType == DoorType.Disable &&
                    door3.doorType == DoorType.Disable && 
                    door4.doorType == DoorType.Disable && 
                    (door5.doorType == DoorType.Disable))
                    return false;
                else
                    return true;
            }
        }

        protected int getTunne(int index)
        {
            // Tunnel number = (ID type value + 1) × door index; for an ID type with value 1, door
            // 3 gets 6, and for value 0 the tunnel equals the door index.
            return ((int)idtype + 1) * index;
        }

        /// <summary>
        /// 刷新末能用的卡验证组数据
        /// </summary>
        /// <param name="type">卡使用验证组</param>
        public void refreshGroupTunnel(GroupType type)
        {
            // Nothing changes unless NewVersion is set. Doors are only ever switched to Disable
            // here, so they stay disabled until fillData builds new ones; without loaded group
            // data every group holds its default value.
            if (NewVersion)
            {
                if (door1.doorType != DoorType.Disable && this.group1 != type)
                {
                    door1.doorType = DoorType.Disable;
                }
                if (door2.doorType != DoorType.Disable && this.group2 != type)
                {
                    door2.doorType = DoorType.Disable;
                }
                if (door3.doorType != DoorType.Disable && this.group3 != type)
                {
                    door3.doorType = DoorType.Disable;
                }
                if (door4.doorType != DoorType.Disable && this.group4 != type)
                {
                    door4.doorType = DoorType.Disable;
                }
                if (door5.doorType != DoorType.Disable && this.group5 != type)
                {
                    door5.doorType = DoorType.Disable;
                }
            }
        }

        public GroupType group1 { get; set; }
 
        public GroupType group2 { get; set; }

        public GroupType group3 { get; set; }
   
        public GroupType group4 { get; set; }

        public GroupType group5 { get; set; }

        /// <summary>
        /// 设备状态
        /// </summary>
        public DeviceCurrentStatus status;
        /// <summary>
        /// 由数据行填充门禁控制器
        /// </summary>
        /// <param name="row"></param>
        public override void fillData(DataRow row)
        {
            if (row != null)
            {
                base.fillData(row);
                // The anti-tailgate type is set first because every Door constructor below takes
                // it; an empty column means Disable, and a non-numeric or out-of-byte value
                // throws.
                if (string.IsNullOrEmpty(row["dc"].ToString()))
                    tailgateType = TailgateSystem.Disable;
                else tailgateType = (TailgateSystem)byte.Parse(row["dc"].ToString()); //反潜类型 
                //设备状态
                if (!string.IsNullOrEmpty(row["onl"].ToString()))
                {
                    // Any value above 0 counts as online; an empty column defaults to offline.
                    byte data = byte.Parse(row["onl"].ToString());
                    if (data > 0)
                        status = DeviceCurrentStatus.On_Line;
                    else status = DeviceCurrentStatus.Off_Line;
                }
                else { status = DeviceCurrentStatus.Off_Line; }//默认下线

                // An empty rN gives a disabled door; otherwise the text is parsed as a short door
                // type and must be numeric.
                if (string.IsNullOrEmpty(row["r1"].ToString()))
                    door1 = new Door(DoorType.Disable, tailgateType, getTunne(1));
                else door1 = new Door(short.Parse(row["r1"].ToString()), tailgateType, getTunne(1));
                //门2
                if (string.IsNullOrEmpty(row["r2"].ToString()))
                    door2 = new Door(DoorType.Disable, tailgateType, getTunne(2));
                else door2 = new Door(short.Parse(row["r2"].ToString()), tailgateType, getTunne(2));
                //门3
                if (string.IsNullOrEmpty(row["r3"].ToString()))
                    door3 = new Door(DoorType.Disable, tailgateType, getTunne(3));
                else door3 = new Door(short.Parse(row["r3"].ToString()), tailgateType, getTunne(3));
                //门4
                if (string.IsNullOrEmpty(row["r4"].ToString()))
                    door4 = new Door(DoorType.Disable, tailgateType, getTunne(4));
                else door4 = new Door(short.Parse(row["r4"].ToString()), tailgateType, getTunne(4));
                //门5
                if (string.IsNullOrEmpty(row["r5"].ToString()))
                    door5 = new Door(DoorType.Disable, tailgateType, getTunne(5));
                else door5 = new Door(short.Parse(row["r5"].ToString()), tailgateType, getTunne(5));
            }
        }

        public void fillGroupData(DataRow row)
        {
            // Set before parsing, so a parse error still marks the groups as fetched and later
            // getAccessGroup calls skip the query.
            groupGeted = true;
            group1 = (GroupType)byte.Parse(row["t1"].ToString());
            group2 = (GroupType)byte.Parse(row["t2"].ToString());
            group3 = (GroupType)byte.Parse(row["t3"].ToString());
            group4 = (GroupType)byte.Parse(row["t4"].ToString());
            group5 = (GroupType)byte.Parse(row["t5"].ToString());
        }

        public void getAccessGroup()
        {
            if (NewVersion&&!groupGeted)
            {

                // Reader columns r1 to r5 are the default, while finger and IC card IDs use the f
                // or ic columns; all are aliased t1 to t5 so fillGroupData reads the same names.
                string col = "access_group.r1 as t1,access_group.r2 as t2,access_group.r3 as t3,access_group.r4 as t4,access_group.r5 as t5";
                if (idtype == IDType.FingerID)
                {
                    col = "access_group.f1 as t1,access_group.f2 as t2,access_group.f3 as t3,access_group.f4 as t4,access_group.f5 as t5";
                }
                else if (idtype == IDType.ICCard)
                {
                    col = "access_group.ic1 as t1,access_group.ic2 as t2,access_group.ic3 as t3,access_group.ic4 as t4,access_group.ic5 as t5";
                }
                // sid comes from the base device; only the first returned row is used.
                string sql = string.Format("select {1} from access_group where di={0}",
                        sid,col);
                DataTable table = SQLManagement.SendWithReceipt(sql, 30000);
                // With no row groupGeted stays false, so the next call queries again.
                if (table != null && table.Rows.Count > 0)
                {
                    fillGroupData(table.Rows[0]);
                }
            }
        }
    }
}
