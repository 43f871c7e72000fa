/*
 * Decodes one door's status word: bits 1 and 2 give bolt and contact, 4 the lockout, 8 and 16 the
 * emergency flags, and 128 the connection. Each property returns empty text for a negative word.
 * The constructor chosen sets the display name: the one-argument form names the smart IC door, and
 * the three-argument form names doors A–D.
 */
using System;
using System.Linq;
using System.Text;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.ServiceOperation.DeviceStatus
{
    /// <summary>
    /// 门的状态
    /// </summary>
    public class DoorStatus : AccessStatusItem
    {
        private string _doorName = "";
        /// <summary>
        /// The name is the dictionary entry for 加钞间门2 followed by a line break; tailgate keeps its
        /// default value.
        /// </summary>
        public DoorStatus(short st) : base(st)
        {
            _doorName = DicManagement.Instance.getName("加钞间门2") + "状态:" + Environment.NewLine;
        }

        /// <summary>
        /// Under TwoTailgate, items 1 and 2 become the outer and inner doors; otherwise they are A
        /// and B. Items 3 and 4 are C and D, and any other item leaves the name empty.
        /// </summary>
        public DoorStatus(short st, byte item, TailgateSystem tailgate) : base(st)
        {
            if (item >= 1 && item <= 4)
            {
                switch (item)
                {
                    case 1:
                        if (tailgate == TailgateSystem.TwoTailgate)
                        {
                            _doorName = "外门状态";
                        }
                        else
                            _doorName = " A门状态";
                        break;
                    case 2:
                        if (tailgate == TailgateSystem.TwoTailgate)
                        {
                            _doorName = "内门状态";
                        }
                        else
                            _doorName = " B门状态";
                        break;
                    case 3:
                        _doorName = " C门状态";
                        break;
                    case 4:
                        _doorName = " D门状态";
                        break;
                }
            }
            else
                _doorName = "";

            this.tailgate = tailgate;
        }

        public TailgateSystem tailgate { get; private set; }

        public string DoorName
        {
            get
            {
                return _doorName;
            }
        }

        public string contact
        {
            get
            {
                if (status < 0)
                {
                    return "";
                }
                else
                {
                    return (status & 2) > 0 ? "闭 " : "开 ";
                }
            }
        }

        public string bolt
        {
            get
            {
                if (status < 0)
                {
                    return "";
                }
                else
                {
                    return (status & 1) > 0 ? "闭 " : "开 ";
                }
            }
        }

        public string lockout
        {
            get
            {
                if (status < 0)
                {
                    return "";
                }
                else
                {
                    return (status & 4) > 0 ? "启动 " : "复位 ";
                }
            }
        }

        /// <summary>
        /// Both emergency bits can be reported together; for example, status 24 gives 紧急开 紧急关. With
        /// neither bit set, the text is 正常.
        /// </summary>
        public string systemInfo
        {
            get
            {
                if (status < 0)
                {
                    return "";
                }
                else
                {
                    StringBuilder tmpBuilder = new StringBuilder();
                    if ((status & 8) > 0)
                    {
                        tmpBuilder.Append("紧急开 ");
                    }
                    if ((status & 16) > 0)
                    {
                        tmpBuilder.Append("紧急关");
                    }
                    if (string.IsNullOrEmpty(tmpBuilder.ToString()))
                    {
                        tmpBuilder.Append("正常");
                    }
                    return tmpBuilder.ToString();
                }
            }
        }

        /// <summary>
        /// Only bit 128 is tested: 0x43 gives 已断线 and 0x83 gives 连接正常.
        /// </summary>
        public string connectionStatus
        {
            get
            {
                return status < 0 ? "" : (status & 128) == 0 ? "已断线" : "连接正常";
            }
        }
    }
}
