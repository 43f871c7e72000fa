/*
 * Decodes the cash-room lock status word into labels, one bit each: 2 arming, 1 door, 4 lockout
 * and 8 failure. Every property returns empty text for a negative word.
 */
namespace TorriMex.ServiceOperation.DeviceStatus
{
    /// <summary>
    /// 加钞间锁的状态
    /// </summary>
    public class CashLockerStatus : AccessStatusItem
    {
        public CashLockerStatus(short st) : base(st)
        {
        }

        public string protectOn
        {
            get
            {
                return status < 0 ? "" :
                    ((status & 2) > 0 ? "撤防" : "设防");
            }
        }

        public string doorStatus
        {
            get
            {
                return status < 0 ? "" :
                   ((status & 1) > 0 ? "关门" : "开门");
            }
        }

        public string lockOut
        {
            get
            {
                return status < 0 ? "" :
                    ((status & 4) > 0 ? "取消" : "锁闭");
            }
        }

        public string failureState
        {
            get
            {
                return status < 0 ? "" :
                    ((status & 8) > 0 ? "发生" : "没有");
            }
        }

        /// <summary>
        /// Connected only when bits 128 and 64 are both set: 192 gives 连接正常, while 128 alone gives
        /// 已断线.
        /// </summary>
        public string connectionStatus
        {
            get
            {
                return status < 0 ? "" :
                    ((status & 128) == 0 || (status & 64) == 0) ? "已断线" : "连接正常";
            }
        }
    }
}
