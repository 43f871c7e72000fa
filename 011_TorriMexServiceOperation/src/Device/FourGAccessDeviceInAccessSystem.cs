/*
 * Builds an access controller whose five doors are wrapped as FourGDoor objects carrying an IO
 * type read from columns ri1 to ri5. fillData first runs the parent's filling, then parses the
 * anti-tailgate type, online state and doors again in the same way, and finally replaces each door
 * with a wrapper around it. Everything else, including group loading and door disabling, comes
 * from AccessDeviceInAccessSystem and works on the wrapped doors.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using System.Data;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 门禁控制器
    /// </summary>
    public class FourGAccessDeviceInAccessSystem : AccessDeviceInAccessSystem
    {
        /// <summary>
        /// The ID type passes straight to the parent, which uses it for tunnel numbers and group
        /// columns.
        /// </summary>
        public FourGAccessDeviceInAccessSystem(IDType idType)
            : base(idType)
        {
        }
        /// <summary>
        /// 由数据行填充门禁控制器
        /// </summary>
        /// <param name="row"></param>
        public override void fillData(DataRow row)
        {
            if (row != null)
            {
                // The parent already sets tailgateType, status and door1 to door5 from the same
                // columns; the lines after it assign them again with fresh Door objects.
                base.fillData(row);
                if (string.IsNullOrEmpty(row["dc"].ToString()))
                    tailgateType = TailgateSystem.Disable;
                else tailgateType = (TailgateSystem)byte.Parse(row["dc"].ToString()); //反潜类型 
                //设备状态
                if (!string.IsNullOrEmpty(row["onl"].ToString()))
                {
                    byte data = byte.Parse(row["onl"].ToString());
                    if (data > 0)
                        status = DeviceCurrentStatus.On_Line;
                    else status = DeviceCurrentStatus.Off_Line;
                }
                else { status = DeviceCurrentStatus.Off_Line; }//默认下线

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

                // As with r1 to r5, an empty ri column means the reader has no input type.
                door1 = new FourGDoor(door1, (AccessIOType)row.intValue("ri1"));
                // Wrapping is the final step, so every door property ends up holding a FourGDoor,
                // and the parent's haveValidTunnel and refreshGroupTunnel then read doorType
                // through these objects.
                door2 = new FourGDoor(door2, (AccessIOType)row.intValue("ri2"));
                door3 = new FourGDoor(door3, (AccessIOType)row.intValue("ri3"));
                door4 = new FourGDoor(door4, (AccessIOType)row.intValue("ri4"));
                door5 = new FourGDoor(door5, (AccessIOType)row.intValue("ri5"));
            }
        }
    }
}
