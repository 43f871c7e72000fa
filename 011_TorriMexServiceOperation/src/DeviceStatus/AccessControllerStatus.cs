/*
 * Holds the decoded state of one access-control device: doors A to D, the smart IC door, the
 * cash-room lock and the roller door, each built from a short status word. Values come either from
 * a DataRow (fillData, or reporterGetStatus with a row) or from raw shorts reported with an event.
 * Both paths go through the getDoorStatus, getCashLockerStatus and getJLMStatus factories, which
 * return null when a value is empty, negative or does not apply to the device's tailgate type.
 * Smart IC events update only smartICStatus and leave the other items as they were. ToString joins
 * one text block per item and skips null or unavailable items.
 */
using System.Linq;
using System.Text;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;

namespace TorriMex.ServiceOperation.DeviceStatus
{
    /// <summary>
    /// 门禁设备的状态
    /// </summary>
    public class AccessControllerStatus : ControllerStatus
    {
        /// <summary>
        /// dev must be non-null, because every update reads device.tailgateType, and the report
        /// paths also read its door types or Doors list.
        /// </summary>
        public AccessControllerStatus(AccessDevice dev)
        {
            device = dev;
        }

        public AccessDevice device { get; private set; }

        /// <summary>
        /// A门状态
        /// </summary>
        public DoorStatus doorAStatus { get; set; }

        /// <summary>
        /// 智能钞箱门状态
        /// </summary>
        public DoorStatus smartICStatus { get; set; }

        /// <summary>
        /// B门状态
        /// </summary>
        public DoorStatus doorBStatus { get; set; }

        /// <summary>
        /// C门状态
        /// </summary>
        public DoorStatus doorCStatus { get; set; }

        /// <summary>
        /// D门状态
        /// </summary>
        public DoorStatus doorDStatus { get; set; }

        /// <summary>
        /// 加钞间状态
        /// </summary>
        public CashLockerStatus cashLockerStatus { get; set; }

        /// <summary>
        /// 卷帘门状态
        /// </summary>
        public JLMStatus jlmStatus { get; set; }

        /// <summary>
        /// 扩展输入信号
        /// </summary>
        public ExpandInputStatus expandInputStatus { get; set; }

        /// <summary>
        /// 扩展输出信号
        /// </summary>
        public ExpandOutputStatus expandOutputStatus { get; set; }

        /// <summary>
        /// Rebuilds the door, cash-room and roller-door items from columns sA–sD, sr and ei;
        /// smartICStatus and the expand items are not touched. Column et must hold an integer,
        /// because int.Parse throws on an empty or DBNull value before any item is updated.
        /// </summary>
        public override void fillData(System.Data.DataRow row)
        {
            int eventID = int.Parse(row["et"].ToString());
            // Item numbers 1 to 4 select doors A to D; getDoorStatus returns null for doors the
            // tailgate type does not include.
            doorAStatus = getDoorStatus(row["sA"], 1, device.tailgateType, eventID);
            doorBStatus = getDoorStatus(row["sB"], 2, device.tailgateType, eventID);
            doorCStatus = getDoorStatus(row["sC"], 3, device.tailgateType, eventID);
            doorDStatus = getDoorStatus(row["sD"], 4, device.tailgateType, eventID);
            cashLockerStatus = getCashLockerStatus(row["sr"]);
            jlmStatus = getJLMStatus(row["ei"]);
        }

        /// <summary>
        /// 报警上报处理
        /// </summary>
        public void reporterGetStatus(System.Data.DataRow row, SysaNiaEvent evt)
        {
            // A null event leaves every item unchanged.
            if (evt == null)
                return;

            // Event IDs 0x1100–0x11FF (4352–4607) concern the smart IC door only; the other items
            // keep their earlier values.
            if (evt.eventID >= 0x1100 && evt.eventID <= 0x11FF)
            {
                // Column sa is read here; an empty or non-numeric value leaves smartICStatus as it
                // was rather than clearing it.
                if (!string.IsNullOrEmpty(row["sa"].ToString()))
                {
                    short sa = -1;
                    if (short.TryParse(row["sa"].ToString(), out sa))
                    {
                        // The one-argument DoorStatus constructor takes its name from the
                        // dictionary entry, not from the A–D item number.
                        smartICStatus = new DoorStatus(sa);
                    }
                }
            }
            else
            {
                // Same decoding as fillData, except that the event's own ID decides whether
                // getDoorStatus applies the 0x108 mask.
                doorAStatus = getDoorStatus(row["sA"], 1, device.tailgateType, evt.eventID);
                doorBStatus = getDoorStatus(row["sB"], 2, device.tailgateType, evt.eventID);
                doorCStatus = getDoorStatus(row["sC"], 3, device.tailgateType, evt.eventID);
                doorDStatus = getDoorStatus(row["sD"], 4, device.tailgateType, evt.eventID);
                cashLockerStatus = getCashLockerStatus(row["sr"]);
                jlmStatus = getJLMStatus(row["ei"]);
            }
        }

        /// <summary>
        /// Handles the four-door controller: the event ID range selects the smart IC door, and the
        /// roller-door name comes from a fixed A–D table keyed by evt.er.
        /// </summary>
        private void reportFourGStatus(short sa, short sb, short sc, short sd, short sr, short ei, SysaNiaEvent evt)
        {
            if (evt == null)
                return;

            //四门上报实际状态
            if (evt.eventID >= 0x1100 && evt.eventID <= 0x11FF)
            {
                smartICStatus = new DoorStatus(sa);
            }
            else
            {
                doorAStatus = getDoorStatus(sa, 1, device.tailgateType, evt.eventID);
                doorBStatus = getDoorStatus(sb, 2, device.tailgateType, evt.eventID);
                doorCStatus = getDoorStatus(sc, 3, device.tailgateType, evt.eventID);
                doorDStatus = getDoorStatus(sd, 4, device.tailgateType, evt.eventID);
                cashLockerStatus = getCashLockerStatus(sr);

                // A negative ei, or an er below 1, leaves jlmStatus with its old value. Because ei
                // >= 0 here, getJLMStatus returns a non-null item, so doorName can be set without
                // a null check.
                if (ei >= 0 && evt.er >= 1)
                {
                    jlmStatus = getJLMStatus(ei);
                    if (device is FourGAccessDevice)
                    {
                        // er values 1 to 4 map to A to D; any other value, e.g. 5, sets the name
                        // 未知.
                        if (evt.er >= 1 && evt.er <= 4)
                        {
                            switch (evt.er)
                            {
                                case 1:
                                    jlmStatus.doorName = "A卷帘门";
                                    break;
                                case 2:
                                    jlmStatus.doorName = "B卷帘门";
                                    break;
                                case 3:
                                    jlmStatus.doorName = "C卷帘门";
                                    break;
                                case 4:
                                    jlmStatus.doorName = "D卷帘门";
                                    break;
                            }
                        }
                        else
                        {
                            jlmStatus.doorName = "未知";
                        }
                    }
                    else
                    {
                        jlmStatus.doorName = device.Doors.ElementAt(evt.er - 1).doorName;
                    }
                }
            }
        }

        /// <summary>
        /// 报警上报处理
        /// </summary>
        public void reporterGetStatus(short sa, short sb, short sc, short sd, short sr, short ei, SysaNiaEvent evt)
        {
            // Dispatches on device class. Four-door controllers go to reportFourGStatus; other
            // boards are handled inline, where the smart IC door is found from door configuration
            // rather than from the event ID range.
            if (device is FourGAccessDevice)//四门控制器
            {
                reportFourGStatus(sa, sb, sc, sd, sr, ei, evt);
            }
            else//非四门的门禁控制板
            {
                if (evt == null)
                    return;

                // && binds tighter than ||, so this reads as (er 1 and door1 is SmartIC) or (er 6
                // and fingerDoor1 is SmartIC); a match updates only smartICStatus and returns.
                if (evt.er == 1 && device.door1.doorType == DoorType.SmartIC
                    || evt.er == 6 && device.fingerDoor1.doorType == DoorType.SmartIC)
                {
                    smartICStatus = new DoorStatus(sa);
                    return;
                }

                doorAStatus = getDoorStatus(sa, 1, device.tailgateType, evt.eventID);
                doorBStatus = getDoorStatus(sb, 2, device.tailgateType, evt.eventID);
                doorCStatus = getDoorStatus(sc, 3, device.tailgateType, evt.eventID);
                doorDStatus = getDoorStatus(sd, 4, device.tailgateType, evt.eventID);
                cashLockerStatus = getCashLockerStatus(sr);

                // Same guard as in reportFourGStatus: no roller-door reading, or no door index,
                // keeps the old jlmStatus.
                if (ei >= 0 && evt.er >= 1)
                {
                    jlmStatus = getJLMStatus(ei);
                    if (device is FourGAccessDevice)
                    {
                        if (evt.er >= 1 && evt.er <= 4)
                        {
                            switch (evt.er)
                            {
                                case 1:
                                    jlmStatus.doorName = "A卷帘门";
                                    break;
                                case 2:
                                    jlmStatus.doorName = "B卷帘门";
                                    break;
                                case 3:
                                    jlmStatus.doorName = "C卷帘门";
                                    break;
                                case 4:
                                    jlmStatus.doorName = "D卷帘门";
                                    break;
                            }
                        }
                        else
                        {
                            jlmStatus.doorName = "未知";
                        }
                    }
                    else
                    {
                        // er is one-based, so er 2 takes the second entry of device.Doors;
                        // ElementAt throws ArgumentOutOfRangeException when er is larger than the
                        // number of doors.
                        jlmStatus.doorName = device.Doors.ElementAt(evt.er - 1).doorName;
                    }
                }
            }
        }

        /// <summary>
        /// 查询门的相关信号
        /// </summary>
        /// <param name="column">A门使用值</param>
        /// <param name="item">项目</param>
        /// <param name="type">门禁类型</param>
        /// <param name="eventID">触发的事件ID</param>
        private DoorStatus getDoorStatus(object column, byte item, TailgateSystem type, int eventID)
        {
            DoorStatus status = null;
            // Empty column text yields null; this includes DBNull, whose ToString is empty.
            // Non-numeric or out-of-range text makes short.Parse throw.
            if (!string.IsNullOrEmpty(column.ToString()))
            {
                short sa = short.Parse(column.ToString());
                status = getDoorStatus(sa, item, type, eventID);
            }
            return status;
        }

        /// <summary>
        /// Decides which doors apply to the tailgate type. Disable hides all doors; TwoTailgate
        /// hides C, and D through the next test; D appears only with FourTailgate. For example,
        /// TwoTailgate keeps items 1 and 2 only.
        /// </summary>
        private DoorStatus getDoorStatus(short sa, byte item, TailgateSystem type, int eventID)
        {
            DoorStatus status = null;
            if (type == TailgateSystem.Disable)
            {
                return null;
            }
            else if (item == 3 && type == TailgateSystem.TwoTailgate)
                return null;
            else if (item == 4 && type != TailgateSystem.FourTailgate)
                return null;

            // A negative value means no reading and gives null.
            if (sa >= 0)
            {
                // For event 0x108 the 0x7F mask clears bit 128 and everything above it. For
                // example, 0xC3 (195) becomes 0x43 (67), so the resulting DoorStatus reports 已断线
                // as its connection while the low bits are kept.
                if (eventID == 0x108)
                    sa &= 0x7F;
                status = new DoorStatus(sa, item, type);
            }

            return status;
        }

        /// <summary>
        /// 查询加钞间的相关信号
        /// </summary>
        /// <param name="column">A门使用值</param>
        private CashLockerStatus getCashLockerStatus(object column)
        {
            // Parses like the door version: empty text gives null, non-numeric text throws, and
            // the short overload turns a negative value into null.
            CashLockerStatus status = null;
            if (!string.IsNullOrEmpty(column.ToString()))
            {
                short sa = short.Parse(column.ToString());
                status = getCashLockerStatus(sa);
            }
            return status;
        }

        private JLMStatus getJLMStatus(object column)
        {
            JLMStatus status = null;
            if (!string.IsNullOrEmpty(column.ToString()))
            {
                short sa = short.Parse(column.ToString());
                status = getJLMStatus(sa);
            }
            return status;
        }

        /// <summary>
        /// getJLMStatus has three overloads: the object and short versions build the item, and the
        /// JLMStatus version formats its text.
        /// </summary>
        private JLMStatus getJLMStatus(short es)
        {
            JLMStatus status = null;
            if (es >= 0)
                status = new JLMStatus(es);

            return status;
        }

        private CashLockerStatus getCashLockerStatus(short es)
        {
            CashLockerStatus status = null;
            if (es >= 0)
                status = new CashLockerStatus(es);

            return status;
        }

        /// <summary>
        /// Parses and range-checks in one step, so a negative value yields null directly.
        /// </summary>
        private ExpandInputStatus getExpandInputStatus(object column)
        {
            ExpandInputStatus status = null;
            if (!string.IsNullOrEmpty(column.ToString()))
            {
                short sa = short.Parse(column.ToString());
                if (sa >= 0)
                    status = new ExpandInputStatus(sa);
            }
            return status;
        }

        private ExpandOutputStatus getExpandOutputStatus(object column)
        {
            ExpandOutputStatus status = null;
            if (!string.IsNullOrEmpty(column.ToString()))
            {
                short sa = short.Parse(column.ToString());
                if (sa >= 0)
                    status = new ExpandOutputStatus(sa);
            }
            return status;
        }

        /// <summary>
        /// Returns a three-line block, or empty text for a null item or a negative status, so
        /// ToString can append the result unconditionally.
        /// </summary>
        private string getCashStatus(CashLockerStatus doorStatus)
        {
            if (doorStatus == null)
                return string.Empty;

            if (doorStatus.bAvailable)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("加钞间锁:    ");
                builder.AppendLine("设防状态：" + doorStatus.protectOn + " 锁闭状态：" + doorStatus.lockOut + "  连接状态：" + doorStatus.connectionStatus);
                builder.AppendLine("门状态：" + doorStatus.doorStatus + "  故障状态：" + doorStatus.failureState);

                return builder.ToString();
            }
            else
                return string.Empty;

        }

        /// <summary>
        /// The heading uses doorName, which the event-report paths assign after building the item.
        /// </summary>
        private string getJLMStatus(JLMStatus doorStatus)
        {
            if (doorStatus == null)
                return string.Empty;

            if (doorStatus.bAvailable)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(doorStatus.doorName + ":    ");
                builder.AppendLine("左门状态：" + doorStatus.leftDoorStatus + "     右门状态：" + doorStatus.rightDoorStatus);
                builder.AppendLine("左锁状态：" + doorStatus.leftLockerStatus + "     右锁状态：" + doorStatus.rightLockerStatus);
                builder.AppendLine("运行状态：" + doorStatus.runStatus);
                builder.AppendLine("控制方式：" + doorStatus.controlType);

                return builder.ToString();
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Append rather than AppendLine keeps the door name on the same line as the contact and
        /// bolt text; the tab indents the second line under it.
        /// </summary>
        private string getDoorStatus(DoorStatus doorStatus)
        {
            if (doorStatus == null)
                return string.Empty;

            if (doorStatus.bAvailable)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(doorStatus.DoorName + ":    ");
                builder.AppendLine("门磁：" + doorStatus.contact + "  锁舌：" + doorStatus.bolt + "  连接状态：" + doorStatus.connectionStatus);
                builder.AppendLine("\t    锁死机构：" + doorStatus.lockout + "         系统状态：" + doorStatus.systemInfo);
                return builder.ToString();
            }
            else
                return string.Empty;

        }

        /// <summary>
        /// The heading comes from the dictionary entry for 加钞间门2, not from DoorName.
        /// </summary>
        private string getICSmartDoorStatus(DoorStatus doorStatus)
        {
            if (doorStatus == null)
                return string.Empty;

            if (doorStatus.bAvailable)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(string.Format("{0}状态:    ", DicManagement.Instance.getName("加钞间门2")));
                builder.AppendLine("门磁：" + doorStatus.contact + "  锁舌：" + doorStatus.bolt + "  连接状态：" + doorStatus.connectionStatus);
                builder.AppendLine("锁死机构：" + doorStatus.lockout + "         系统状态：" + doorStatus.systemInfo);
                return builder.ToString();
            }
            else
                return string.Empty;

        }

        /// <summary>
        /// Blocks are appended in the order A, smart IC, B, C, D, cash room, roller door. Each
        /// helper returns empty text for an absent item, so a missing part leaves no gap.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(getDoorStatus(doorAStatus));
            strBuilder.Append(getICSmartDoorStatus(smartICStatus));
            strBuilder.Append(getDoorStatus(doorBStatus));
            strBuilder.Append(getDoorStatus(doorCStatus));
            strBuilder.Append(getDoorStatus(doorDStatus));
            strBuilder.Append(getCashStatus(cashLockerStatus));
            strBuilder.Append(getJLMStatus(jlmStatus));

            return strBuilder.ToString();
        }
    }
}
