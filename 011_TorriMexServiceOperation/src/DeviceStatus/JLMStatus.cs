/*
 * Decodes a roller-door status word. Bits 1 and 2 give the right and left doors, bits 4/16 and
 * 8/32 the right and left locks, bits 64 to 512 the motion, and the bits from 13 up the control
 * mode. doorName is plain storage that AccessControllerStatus fills from the reporting event.
 */
namespace TorriMex.ServiceOperation.DeviceStatus
{
    /// <summary>
    /// 卷帘门
    /// </summary>
    public class JLMStatus : AccessStatusItem
    {
        public JLMStatus(short st) : base(st)
        {
        }

        public string doorName { get; set; }

        public string leftDoorStatus
        {
            get
            {
                return (status < 0) ? "" :
                    ((status & 2) > 0) ? "关" : "开";
            }
        }

        public string rightDoorStatus
        {
            get
            {
                return (status < 0) ? "" :
                    ((status & 1) > 0) ? "关" : "开";
            }
        }

        /// <summary>
        /// The open bit is checked before the closed bit; with neither set, the text is empty.
        /// </summary>
        public string rightLockerStatus
        {
            get
            {
                return (status < 0) ? "" :
                    ((status & 4) > 0) ? "开" : ((status & 16) > 0) ? "关" : "";
            }
        }

        public string leftLockerStatus
        {
            get
            {
                return (status < 0) ? "" :
                    ((status & 8) > 0) ? "开" : ((status & 32) > 0) ? "关" : "";
            }
        }

        public string controlType
        {
            get
            {
                if (status < 0)
                {
                    return "";
                }
                else
                {
                    // The shift keeps bit 13 and above: 0x4000 (16384) >> 13 is 2, which gives
                    // 外接按键. Values other than 1 to 4 give empty text.
                    int iValue = status >> 13;
                    if (iValue == 1)
                    {
                        return "无线控制";
                    }
                    else if (iValue == 2)
                    {
                        return "外接按键";
                    }
                    else if (iValue == 3)
                    {
                        return "网络控制";
                    }
                    else if (iValue == 4)
                    {
                        return "单门门禁";
                    }
                    else
                        return "";
                }
            }
        }

        public string runStatus
        {
            get
            {
                // The first matching bit wins, in the order 64, 128, 256, 512; for example, 320
                // (256 + 64) gives 下行中.
                return (status < 0) ? "" :
                    ((status & 64) > 0) ? "下行中" : ((status & 128) > 0) ? "上行中" : ((status & 256) > 0) ? "下行到达" : ((status & 512) > 0) ? "上行到达" : "";
            }
        }
    }
}
