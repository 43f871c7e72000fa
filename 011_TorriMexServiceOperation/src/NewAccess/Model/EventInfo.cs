/*
 * Decodes one event record received as bytes into display fields: device id, event time, card
 * number, finger checksum, the door or area of the event, and an event name. fillData reads fixed
 * offsets: device id bytes 1 to 4, time bytes 5 to 10, event code byte 11, card bytes 12 to 15,
 * finger bytes 16 to 19 and a lock status byte 20. The other members only format those results.
 * CardResult lists verification outcomes with their display descriptions.
 */
using DalsaVo;
using TorriMex.ServiceOperation.NewAccess.Constant;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class EventInfo
    {
        /// <summary>
        /// 验证结果
        /// </summary>
        public enum CardResult
        {
            /// <summary>
            /// 没有数据
            /// </summary>
            [Description("")]
            None= 0,
            /// <summary>
            /// 验证失败
            /// </summary>
            [Description("验证失败")]
            Failed= 1,
            /// <summary>
            /// 单卡验证成功
            /// </summary>
            [Description("单卡验证成功")]
            SingleSuccess= 2,
            /// <summary>
            /// 多卡之一验证成功
            /// </summary>
            [Description("多卡之一验证成功")]
            Success=3,
            /// <summary>
            /// 多卡全部验证成功
            /// </summary>
            [Description("多卡全部验证成功")]
            AllSuccess=4,
            /// <summary>
            /// 无效卡
            /// </summary>
            [Description("无效卡")]
            InvalidCard=5,
            /// <summary>
            /// 无效卡
            /// </summary>
            [Description("无效卡")]
            InvalidFinger=6,
            [Description("密码错误")]
            ErrorPassword=0x80,
            [Description("个人密码正确")]
            PasswordSuccess=0x81,
            [Description("公共密码正确")]
            PublicPasswordSuccess=0x82
        }

        public string name { get; set; }

        /// <summary>
        /// 事件时间字符串
        /// </summary>
        public string eventTimeString
        {
            get
            {
                // MinValue is what getDate returns for blank or fill-pattern input, so it is shown
                // as a parse failure rather than as a date.
                if (eventTime == DateTime.MinValue)
                {
                    return "解析失败";
                }
                return eventTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        public uint cardNo { get; set; }

        /// <summary>
        /// 卡片字符串
        /// </summary>
        public string cardNoString { get; set; }

        /// <summary>
        /// 事件时间
        /// </summary>
        public DateTime eventTime { get; set; }

        /// <summary>
        /// 事件名称
        /// </summary>
        public string EventName { get; set; }

        /// <summary>
        /// 事件区域
        /// </summary>
        public string doorType { get; set; }

        public string devID { get; set; }

        public string cardResult { get; set; }
        /// <summary>
        /// 指纹校验值
        /// </summary>
        public uint fingerCrc { get; set; }

        public static readonly string[] DoorNames = { "外(A)门", "C门", "内(B)门", "D门" };
        public static readonly string[] SingleDoorEventNames = { "", "锁故障", "关门上锁", "开门", "撤防", "设防", "非法入侵", "锁闭", "取消锁闭", "开门超时" };

        public static readonly string[] EventNames = { "紧急开按键按下", "紧急关按键按下", "复位按键按下", "外(A)门开按键按下", "内(B)门开按键按下", "C门开按键按下", "D门开按键按下" };

        


        /// <summary>
        /// True when either a card number or a finger checksum was decoded. cardNo stays 0 when the
        /// card bytes are zero, unless it was set earlier.
        /// </summary>
        public bool haveIdInfo()
        {
            return cardNo > 0 || fingerCrc != 0;
        }

        public string idString { get; set; }

        public string fingerInfo
        {
            get
            {
                return fingerCrc > 0 ? "已采集" : "未采集";
            }
        }


        /// <summary>
        /// Blank text and the two fixed twelve-character fill patterns give MinValue. Otherwise
        /// "20" is prefixed to the text and the result goes to CommonHandler.longToDateTime, e.g.
        /// 240115093000 becomes 20240115093000. PadLeft only adds zeros when the text is shorter
        /// than six characters.
        /// </summary>
        public DateTime getDate(string expiration)
        {
            if (string.IsNullOrWhiteSpace(expiration))
                return System.DateTime.MinValue;
            if ("000000000000".Equals(expiration.ToLower()))
                return System.DateTime.MinValue;

            if ("ffffffffffff".Equals(expiration.ToLower()))
                return System.DateTime.MinValue;

            StringBuilder dateBuilder = new StringBuilder("20");
            dateBuilder.Append(expiration.PadLeft(6, '0'));
            return CommonHandler.longToDateTime(dateBuilder.ToString());

        }

        /// <summary>
        /// Expects at least 21 bytes. The hex helper takes a length and then an offset, the same
        /// order ComboInfo uses for its 8-byte slots.
        /// </summary>
        public void fillData(byte[] data)
        {
            devID = DalsaVo.Text.TextUtils.ByteArrayToHexString(data, 4, 1);
            eventTime = getDate(DalsaVo.Text.TextUtils.ByteArrayToHexString(data, 6, 5));
            // Card bytes are read in network (big-endian) order. When they are zero, cardNo keeps
            // its previous value and only the text is set to 未设置.
            var cnuTemp = BitConverterExtend.ToUInt32_ByNetworkBytes(data, 12);
            if (cnuTemp != 0)
            {
                cardNo = BitConverterExtend.ToUInt32_ByNetworkBytes(data, 12);
                cardNoString = cardNo.ToString();
            }
            else
                cardNoString = "未设置";
            fingerCrc = BitConverterExtend.ToUInt32_ByNetworkBytes(data, 16);
            // idString covers bytes 12 to 19, the card number and the finger value together.
            idString = DalsaVo.Text.TextUtils.ByteArrayToHexString(data, 8, 12);
            int s9typpe = -1;
            // Maps the status byte to a lock index using the same numbering as
            // AccessTunnel.doorName. 1 to 9 and 13 give the A lock; 14 and 74 to 137 the B lock;
            // 15 and 54 to 73 the C lock; 16 and 138 to 201 the D lock; 17 to 53 the 加钞间 lock. For
            // example, 60 gives 6 and so C锁. Zero, 10 to 12, and anything above 201 fall to the
            // default and show the device id instead.
            if (data[20] != 0)
            {
                if (data[20] <= 9)
                {
                    s9typpe = 2;
                }
                else if (data[20] <= 16)
                {
                    if (data[20] == 13)
                    {
                        s9typpe = 2;
                    }
                    else if (data[20] == 14)
                    {
                        s9typpe = 4;
                    }
                    else if (data[20] == 15)
                    {
                        s9typpe = 6;
                    }
                    else if (data[20] == 16)
                    {
                        s9typpe = 7;
                    }
                    else
                    {
                        s9typpe = -2;
                    }
                }
                else if (data[20] <= 53)
                {
                    s9typpe = 8;
                }
                else if (data[20] <= 73)
                {
                    s9typpe = 6;
                }
                else if (data[20] <= 137)
                {
                    s9typpe = 4;
                }
                else if (data[20] <= 201)
                {
                    s9typpe = 7;
                }
            }

            switch (s9typpe)
            {
                case 2:
                case 3:
                    doorType = "A(外门)锁";
                    break;
                case 4:
                case 5:
                    doorType = "B(内门)锁";
                    break;
                case 6:
                    doorType = "C锁";
                    break;
                case 7:
                    doorType = "D锁";
                    break;
                case 8:
                case 9:
                    doorType = "加钞间锁";
                    break;
                default:
                    doorType = "设备ID：" + devID;
                    break;
            }
            // Each code is combined with a header constant so the two event families fall in
            // separate numeric ranges. The range checks below then pick which enum supplies the
            // name, and a value at or below 0xA100 leaves EventName unset.
            int evetn = 0;
            // An event code of zero marks a system or lock event, taken from the low five bits of
            // byte 20; any other code is a verification event. The masking comes after the door
            // lookup above, which needs the full byte, and it writes back into the caller's array.
            if (data[11] == 0)
            {
                data[20] &= 0x1F;
                evetn = Convert.ToUInt16(data[20]) | Convert.ToUInt16(SysaniaEventTypeHeadCustom.newAccess_sys_locke_EventTypeHeadCustom);
            }
            else
            {
                evetn = Convert.ToUInt16(data[11]) | Convert.ToUInt16(SysaniaEventTypeHeadCustom.newAccess_verify_EventTypeHeadCustom);
            }
            //系统和叉车锁事件名
            if (evetn > 0xB100)
            {
                EventName = ((NewAccessSysAndLockerStatus)evetn).GetName();
            }
            //验证事件名
            else if (evetn > 0xA100)
            {
                EventName = ((NewAccessVerifyEventType)evetn).GetName();
            }
        }

    }
}
