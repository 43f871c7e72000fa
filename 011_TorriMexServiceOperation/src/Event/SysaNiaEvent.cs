/*
 * Describes one event occurrence and turns its door index er, its event ID and its card number
 * into text and a camera channel. fillData reads et, er and ec, plus the description columns and
 * the optional camera and tunnel columns when present. addExpandEventInfo builds door text through
 * getExpandEventDetail and appends card or finger text, computing this once per object.
 * getCameraTunnel maps the same er to a camera channel. Both door helpers send FourGAccessDevice
 * to their own version, which allows er 1 to 14; other access devices allow 1 to 10. Event ID
 * ranges decide whether er names a fixed door letter, a shutter, the cash tunnel, or an index into
 * the device's Doors.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using DalsaVo;
using TorriMex.ServiceOperation.Device;
using TorriMex.Basic;
using DalsaVo.Serializ;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Report;
using TorriMex.ServiceOperation.AccessSystem;

namespace TorriMex.ServiceOperation.Event
{
    public class SysaNiaEvent : DalsaVo.IFillData
    {

        public int eventID { get; set; }
        public String eventName { get; set; }

        public String eventDetail { get; set; }

        public EventLevel eventLevel { get; set; }

        public String eventLevelStr
        {
            get
            {
                return EnumToString.GetName(eventLevel);
            }
        }

        public String expandInfo { get; set; }

        public bool reportCamera { get; set; }
        public CameraTunnel cameraTunnel { get; private set; }

        /// <summary>
        /// True when er is in 1..14 or a card number is set; addExpandEventInfo returns empty text
        /// otherwise.
        /// </summary>
        public bool haveExtraInfo
        {
            get
            {
                if ((er > 0 && er < 15) || cardID > 0)
                {

                    return true;
                }
                else
                    return false;
            }

        }
        public short er { get; private set; }

        public int tunnelIndex { get; set; }

        #region 事件
        /// <summary>
        /// et, er and ec must exist; ed, ek and ee are read together, and only when ed exists.
        /// </summary>
        public void fillData(DataRow row)
        {
            this.eventID = int.Parse(row["et"].ToString());
            if (row.Table.Columns.Contains("ed"))
            {
                this.eventName = row["ed"].ToString();
                this.eventLevel = (EventLevel)short.Parse(row["ek"].ToString());
                this.eventDetail = row["ee"].ToString();
            }
            // Falls back to the name when no detail text was read.
            if (String.IsNullOrEmpty(this.eventDetail))
                this.eventDetail = eventName;

            if (row.Table.Columns.Contains("reportCamera")) this.reportCamera = bool.Parse(row["reportCamera"].ToString());
            if (row.Table.Columns.Contains("cameraTunnel"))
                this.cameraTunnel = (CameraTunnel)int.Parse(row["cameraTunnel"].ToString());
            else
                cameraTunnel = CameraTunnel.Disable;
            this.er = short.Parse(row["er"].ToString());
            
            // An empty ec leaves cardID as it was, which is 0 for a fresh object.
            if (!String.IsNullOrEmpty(row["ec"].ToString()))
                this.cardID = long.Parse(row["ec"].ToString());
            if (row.Table.Columns.Contains("TUNNELINDEX")&&!string.IsNullOrEmpty(row["TUNNELINDEX"].ToString()))
                this.tunnelIndex = int.Parse(row["TUNNELINDEX"].ToString());
        }




        /// <summary>
        /// Shared by both addExpandEventInfo overloads: the first call of either one computes the
        /// text, and later calls of either return the cached expandInfo.
        /// </summary>
        private bool getExandInfoAlready = false;
        public long cardID { get; set; }
        /// <summary>
        /// 附加事件详情，定舱舱门名称，卡号
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public String addExpandEventInfo(AccessDevice dev,bool getCardInfo=true)
        {
            if (!getExandInfoAlready)
            {
                expandInfo = String.Empty;
                getExandInfoAlready = true;
                if (!haveExtraInfo)
                    return String.Empty;
                expandInfo = getExpandEventDetail(er, dev);
                // Card text is added only for event IDs below 0x8000. A value above
                // EnvironmentInfo.fingerID is a finger entry: bits 32 to 35 pick the finger, read
                // as (cardID >> 32) & 0xF because shift binds tighter than &. A 0 there adds
                // nothing; for example, 0x300000001, if above fingerID, gives finger value 3.
                // Other values are printed as card numbers.
                if (eventID < 0x8000&&getCardInfo && cardID > 0)
                {
                    if (cardID > EnvironmentInfo.fingerID)
                    {
                        if ((cardID >> 32 &0xF)> 0)
                            expandInfo += " " + String.Format("手指指纹：{0} ", EnumToString.GetName((FingerAssign)((cardID >> 32) & 0xF)));
                    }
                    else
                    {
                        expandInfo += " " + String.Format("卡号：{0} ", cardID);
                    }
                }
            }
            return expandInfo;

        }

        /// <summary>
        /// Same as the overload above, except that the door text goes to reportInfo.doorName and
        /// the returned string holds only the card or finger part. On a cached call, reportInfo is
        /// not touched.
        /// </summary>
        public String addExpandEventInfo(AccessDevice dev,EventReportInfo reportInfo ,bool getCardInfo = true)
        {
            if (!getExandInfoAlready)
            {
                expandInfo = String.Empty;
                getExandInfoAlready = true;
                if (!haveExtraInfo)
                    return String.Empty;
                reportInfo.doorName = getExpandEventDetail(er, dev);
                if (eventID < 0x8000 && getCardInfo && cardID > 0)
                {
                    if (cardID > EnvironmentInfo.fingerID)
                    {
                        if ((cardID >> 32 & 0xF) > 0)
                            expandInfo += " " + String.Format("手指指纹：{0} ", EnumToString.GetName((FingerAssign)((cardID >> 32) & 0xF)));
                    }
                    else
                    {
                        expandInfo += " " + String.Format("卡号：{0} ", cardID);
                    }
                }
            }
            return expandInfo;
        }


        /// <summary>
        /// er outside 1..14 disables the camera. IDs below 0x1020 use er itself as the channel, and
        /// 0x10C0 to 0x10FF use the cash tunnel. Other IDs look up door er-1: the locker and
        /// SmartIC types get their own tunnels, and NoUse disables. Other door types map to
        /// doorType / 2 with integer division, so a value of 5 gives channel 2.
        /// </summary>
        public CameraTunnel getFourGCameraTunnel(FourGAccessDevice dev)
        {
            if (er <= 0 || er >= 15)
                return CameraTunnel.Disable;
            if (eventID < 0x1020)
            {
                return (CameraTunnel)er;
            }
            else if (eventID >= 0x10C0 && eventID < 0x1100)
                return CameraTunnel.CashTunnel;
            else
            {
                if (dev.Doors[er-1].doorType != DoorType.NoUse)
                {
                    if (dev.Doors[er - 1].doorType == DoorType.CashLocker)
                        return CameraTunnel.CashTunnel;
                    else if (dev.Doors[er - 1].doorType == DoorType.SmartLocker)
                        return CameraTunnel.SmartTunnel;
                    else if (dev.Doors[er - 1].doorType == DoorType.SmartIC)
                        return CameraTunnel.SmartICTunnel;
                    else
                        return (CameraTunnel)((Byte)dev.Doors[er - 1].doorType / 2);
                }
                else
                    return CameraTunnel.Disable;
            }
        }

        /// <summary>
        /// Same rules as getFourGCameraTunnel, except that er must be 1 to 10.
        /// </summary>
        public CameraTunnel getCameraTunnel(AccessDevice dev)
        {
            if (dev is FourGAccessDevice)
                return getFourGCameraTunnel(dev as FourGAccessDevice);

            if (er <= 0 || er >= 11)
                return CameraTunnel.Disable;
            if (eventID < 0x1020)
            {
                return (CameraTunnel)er;
            }
            else if (eventID >= 0x10C0 && eventID < 0x1100)
                return CameraTunnel.CashTunnel;
            else
            {
                if (dev.Doors[er-1].doorType != DoorType.NoUse)
                {
                    if (dev.Doors[er - 1].doorType == DoorType.CashLocker)
                        return CameraTunnel.CashTunnel;
                    else if (dev.Doors[er - 1].doorType == DoorType.SmartLocker)
                        return CameraTunnel.SmartTunnel;
                    else if (dev.Doors[er - 1].doorType == DoorType.SmartIC)
                        return CameraTunnel.SmartICTunnel;
                    else
                        return (CameraTunnel)((Byte)dev.Doors[er - 1].doorType / 2);
                }
                else
                    return CameraTunnel.Disable;
            }
        }
        /// <summary>
        /// Indexed by er - 1, so er 1 gives A门 here and 外门 in doorNameSpecial.
        /// </summary>
        String[] doorName = new string[] { "A门", "B门", "C门", "D门" };
        String[] doorNameSpecial = new string[] { "外门", "内门" };
        /// <summary>
        /// IDs 0x1100 to 0x11FF are checked first, so they never reach the cash-tunnel branch.
        /// Below 0x1020, two-door systems name er 1..2 from doorNameSpecial without the dictionary,
        /// and three- or four-door systems map er 1..4 through DicManagement; other cases leave the
        /// text empty. IDs 0x1020 to 0x102B name shutters A to D, and 0x10C0 to 0x7FFF use the
        /// device's cash tunnel text. Every other ID uses Doors[er - 1].doorName.
        /// </summary>
        private String getFourGExpandEventDetail(short er, FourGAccessDevice dev)
        {
            if (er <= 0 || er >= 15)
                return String.Empty;
            if (eventID >= 0x1100 && eventID <= 0x11ff)
                return DicManagement.Instance.getName("加钞间门2");
            else
            {
                StringBuilder strBuilder = new StringBuilder();

                if (eventID < 0x1020)
                {
                    if (dev.tailgateType == TailgateSystem.TwoTailgate)
                    {
                        if (er >= 1 && er <= 2)
                        {
                            strBuilder.Append(doorNameSpecial[er - 1]);
                        }
                    }
                    if (dev.tailgateType == TailgateSystem.ThreeTailgate || dev.tailgateType == TailgateSystem.FourTailgate)
                    {
                        if (er >= 1 && er <= 4)
                        {
                            strBuilder.Append(DicManagement.Instance.getName(doorName[er - 1]));
                        }
                    }
                }
                else if (eventID >= 0x1020 && eventID < 0x102C)
                {
                    if (er >= 1 && er <= 4)
                    {
                        switch (er)
                        {
                            case 1:
                                strBuilder.Append(DicManagement.Instance.getName("A卷帘门"));
                                break;
                            case 2:
                                strBuilder.Append(DicManagement.Instance.getName("B卷帘门"));
                                break;
                            case 3:
                                strBuilder.Append(DicManagement.Instance.getName("C卷帘门"));
                                break;
                            case 4:
                                strBuilder.Append(DicManagement.Instance.getName("D卷帘门"));
                                break;
                        }
                    }
                }
                else if (eventID >= 0x10C0 && eventID < 0x8000)
                {
                    strBuilder.Append(dev.CashTunnelString);
                }
                else
                {
                    strBuilder.Append(dev.Doors[er-1].doorName);
                }

                // A trailing space separates a non-empty door name from the card text added after
                // it.
                if (!String.IsNullOrEmpty(strBuilder.ToString()))
                    strBuilder.Append(" ");
                return strBuilder.ToString();
            }

        }

        /// <summary>
        /// Non-FourG devices take er 1..10. er 1 with door1 of type SmartIC, or er 6 with
        /// fingerDoor1 of type SmartIC, returns the name for 加钞间门2 directly. Unlike the FourG
        /// version there is no shutter branch, so IDs 0x1020 to 0x10BF use Doors[er - 1].doorName.
        /// </summary>
        private String getExpandEventDetail(short er, AccessDevice dev)
        {
            if (dev is FourGAccessDevice)
                return getFourGExpandEventDetail(er, dev as FourGAccessDevice);

            if (er <= 0 || er >= 11)
                return String.Empty;
            // && binds tighter than ||, so each er test pairs with its own door check.
            if ((er == 1 && dev.door1.doorType == DoorType.SmartIC) ||
                er == 6 && dev.fingerDoor1.doorType == DoorType.SmartIC)
                return DicManagement.Instance.getName("加钞间门2");
            else
            {
                StringBuilder strBuilder = new StringBuilder();

                if (eventID < 0x1020)
                {
                    if (dev.tailgateType == TailgateSystem.TwoTailgate)
                    {
                        if (er >= 1 && er <= 2)
                        {
                            strBuilder.Append(doorNameSpecial[er - 1]);
                        }
                    }
                    if (dev.tailgateType == TailgateSystem.ThreeTailgate || dev.tailgateType == TailgateSystem.FourTailgate)
                    {
                        if (er >= 1 && er <= 4)
                        {
                            strBuilder.Append(DicManagement.Instance.getName(doorName[er - 1]));
                        }
                    }
                }
                else if (eventID >= 0x10C0 && eventID < 0x8000)
                {
                    strBuilder.Append(dev.CashTunnelString);
                }
                else
                {
                    strBuilder.Append(dev.Doors[er-1].doorName);
                }
                if (!String.IsNullOrEmpty(strBuilder.ToString()))
                    strBuilder.Append(" ");
                return strBuilder.ToString();
            }
        }



        #endregion

    }
}
