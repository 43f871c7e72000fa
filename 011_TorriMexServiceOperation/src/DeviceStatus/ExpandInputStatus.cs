/*
 * Formats an expand-input status word as three signal labels: bit 4 is reported first, then bit 2,
 * then bit 1. A negative word gives empty text. For example, status 5 marks the first and third
 * labels as 有信号 and the second as 无信号.
 */
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.DeviceStatus
{
    public class ExpandInputStatus : AccessStatusItem
    {
        public ExpandInputStatus(short st) : base(st)
        {
        }

        public override string ToString()
        {
            if (status < 0)
                return string.Empty;

            StringBuilder builder = new StringBuilder();
            builder.Append("扩展输出1:");
            if ((status & 4) > 0)
                builder.Append("有信号,");
            else
                builder.Append("无信号,");

            builder.Append("扩展输出2:");
            if ((status & 2) > 0)
                builder.Append("有信号,");
            else
                builder.Append("无信号,");

            builder.Append("扩展输出3:");
            if ((status & 1) > 0)
                builder.Append("有信号");
            else
                builder.Append("无信号");
            return builder.ToString();
        }
    }
}
