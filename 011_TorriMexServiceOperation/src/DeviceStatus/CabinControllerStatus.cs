/*
 * Decodes three short words, es, ei and eo, from a cabin controller into display text. The words
 * come from the constructor, initStatus or fillData (columns sr, ei and eo), and each starts at
 * -1, meaning no reading. ToString picks one of two layouts by deviceType. For YKCabinController
 * it reads door, lights and fan from es bits, occupancy from ei as a count and eo as a
 * temperature. Any other type uses the bit-decoding properties, which first derive the lock kind
 * from es and then read ei accordingly.
 */
using System;
using System.Linq;
using System.Text;
using DalsaVo;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.ServiceOperation.DeviceStatus
{
    /// <summary>
    /// 监舱控制器的状态
    /// </summary>
    public class CabinControllerStatus : ControllerStatus
    {
        /// <summary>
        /// Set only by initStatus or setDeviceType; until then it holds the enum's default value.
        /// </summary>
        private DeviceType deviceType;
        private short es = -1;
        private short ei = -1;
        private short eo = -1;
       
        public CabinControllerStatus() { }

        public CabinControllerStatus(short es, short ei, short eo)
        {
            this.es = es;
            this.ei = ei;
            this.eo = eo;
        }

        public void initStatus(short es, short ei, short eo, DeviceType type)
        {
            this.es = es;
            this.ei = ei;
            this.eo = eo;
            this.deviceType = type;
        }

        public void setDeviceType(DeviceType type)
        {
            this.deviceType = type;
        }

        /// <summary>
        /// An empty column keeps the current value. A non-empty value that TryParse rejects sets
        /// the field to 0, not -1, because TryParse always assigns its out argument.
        /// </summary>
        public override void fillData(System.Data.DataRow row)
        {

            if (!string.IsNullOrEmpty(row["sr"].ToString()))
                short.TryParse(row["sr"].ToString(), out es);

            if (!string.IsNullOrEmpty(row["ei"].ToString()))
                short.TryParse(row["ei"].ToString(), out ei);

            if (!string.IsNullOrEmpty(row["eo"].ToString()))
                short.TryParse(row["eo"].ToString(), out eo);
        }

        /// <summary>
        /// True only when all three words hold readings.
        /// </summary>
        public bool bAvailable
        {
            get
            {
                return es < 0 || ei < 0 || eo < 0 ? false : true;
            }
        }

        /// <summary>
        /// es bit 64 chooses how ei is read. With the 专用锁 kind, ei bit 32 clear means 上锁;
        /// otherwise, ei bit 16 set means 上锁. For example, es 0 with ei 16 gives 上锁.
        /// </summary>
        public string lockStatus
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if (deviceStatus.Contains("专用锁"))
                {
                    if ((ei & 32) == 0)
                        builder.Append("上锁");
                    if ((ei & 32) > 0)
                        builder.Append("开锁");
                }
                else
                {
                    if ((ei & 16) > 0)
                        builder.Append("上锁");
                    else
                        builder.Append("开锁");
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// With the 专用锁 kind, ei bit 16 means 打开; otherwise bit 16 means 关闭 and a clear bit gives
        /// 未知.
        /// </summary>
        public string doorStatus
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if (deviceStatus.Contains("专用锁"))
                {
                    if ((ei & 16) > 0)
                        builder.Append("打开");
                    else
                        builder.Append("关闭");
                }
                else
                {
                    if ((ei & 16) > 0)
                        builder.Append("关闭");
                    else
                        builder.Append("未知");
                }

                return builder.ToString();
            }
        }

        public string outputStatus
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if ((eo & 1) > 0)
                    builder.Append("通风设备打开");
                else
                    builder.Append("通风设备关闭");

                if ((eo & 2) > 0)
                    builder.Append(" 照明设备打开");
                else
                    builder.Append("  照明设备关闭");

                if ((eo & 4) > 0)
                    builder.Append("  广告设备打开");
                else
                    builder.Append("  广告设备关闭");

                return builder.ToString();
            }
        }

        /// <summary>
        /// ei bit 1 alone gives 有人, neither bit gives 无人, and bit 2 alone gives 多人; with both bits
        /// set no case matches and the text is empty.
        /// </summary>
        public string inUsing
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if ((ei & 1) > 0 && (ei & 2) == 0)
                    builder.Append("有人");

                if ((ei & 1) == 0 && (ei & 2) == 0)
                    builder.Append("无人");

                if ((ei & 1) == 0 && (ei & 2) > 0)
                    builder.Append("多人");

                return builder.ToString();
            }
        }

        /// <summary>
        /// Builds three labels from es bits 64, 32 and 16 in that order; lockStatus and doorStatus
        /// search this string for 专用锁.
        /// </summary>
        public string deviceStatus
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if ((es & 64) > 0)
                    builder.Append("专用锁");
                else
                    builder.Append("电磁锁");

                if ((es & 32) > 0)
                    builder.Append("        常开模式");
                else
                    builder.Append("        常闭模式");

                if ((es & 16) > 0)
                    builder.Append("      红外对射");
                else
                    builder.Append("      红外幕帘");

                return builder.ToString();
            }
        }

        public override string ToString()
        {
            // For YKCabinController, es bit 0 set gives a single door line decided by bit 1; for
            // example, es 3 returns 门：开门.
            if (deviceType == DeviceType.YKCabinController)
            {
                if (es >= 0)
                {
                    if ((es & (0x01 << 0)) > 0)
                    {
                        return "门：" + ((es & 0x02) > 0 ? "开门" : "关门");
                    }

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("门：" + ((es & 0x02) > 0 ? "开门    " : "关门   "));
                    // Here ei is used as a count: 0 or less gives 无人, 1 gives 有人, and above 1
                    // gives 多人. es bits 4 and 5 give the ceiling light and the light box.
                    builder.AppendLine(string.Format("舱：{0}     顶灯：{1}     灯箱：{2}",
                        ei > 0 ? (ei == 1 ? "有人" : "多人") : "无人",
                        (es & (0x01 << 4)) > 0 ? "开" : "关",
                        (es & (0x01 << 5)) > 0 ? "开" : "关"));

                    // es bit 3 gives the fan, and eo is printed unchanged as the temperature.
                    builder.AppendLine(string.Format("风扇：{0}    温度：{1}度",
                        (es & (0x01 << 3)) > 0 ? "开" : "关",
                        eo));
                    return builder.ToString();
                }
            }
            else
            {
                // Other types need all three readings; otherwise the method falls through to empty
                // text, as YK does when es is negative.
                if (bAvailable)
                {
                    string devStatus = deviceStatus;
                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine("舱：  " + inUsing + "          门：" + doorStatus + "      锁：" + lockStatus);
                    builder.AppendLine("模式：" + devStatus);
                    builder.AppendLine("控制：" + outputStatus);
                    return builder.ToString();
                }
            }
            return string.Empty;
        }
    }
}
