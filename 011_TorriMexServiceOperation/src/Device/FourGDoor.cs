/*
 * Defines a door that also records how its reader delivers input. One constructor wraps an
 * existing door, copying its type, tailgate and tunnel; the others build a door directly with the
 * input type set to None. A door counts as enabled only if the base door is enabled and its input
 * type is not None.
 */
namespace TorriMex.ServiceOperation.Device
{
    public class FourGDoor : Door
    {
        /// <summary>
        /// 读卡器数据输入方式
        /// </summary>
        public AccessIOType ioType { get; set; }

        /// <summary>
        /// 从普通门类型创建4合一类型
        /// </summary>
        /// <param name="door"></param>
        /// <param name="ioType"></param>
        public FourGDoor(Door door, AccessIOType ioType)
            : base(door.doorType, door.tailgate, door.tunnel)
        {
            // Only type, tailgate and tunnel are copied from the source door; any other state it
            // holds is not carried over.
            this.ioType = ioType;
        }
        public FourGDoor(DoorType type, TailgateSystem tailgate, int tunnel) :
            base(type, tailgate, tunnel)
        {
            ioType = AccessIOType.None;
        }
        public FourGDoor(DoorType type, TailgateSystem tailgate) :
            base(type, tailgate)
        {
            ioType = AccessIOType.None;
        }
        public FourGDoor(DoorType type) :
            base(type)
        {
            ioType = AccessIOType.None;
        }

        /// <summary>
        /// 使用状态
        /// </summary>
        public override bool bEnable
        {
            get
            {
                // A door whose input type is None always reports disabled, even if the base door
                // is enabled.
                return base.bEnable && ioType != AccessIOType.None;
            }
        }

     
    }
}
