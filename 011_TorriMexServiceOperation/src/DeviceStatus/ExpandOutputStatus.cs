/*
 * Formats an expand-output status word through expandString: bit 4 drives the first output, bit 2
 * the second and bit 1 the third, each shown as 开启 or 关闭. For example, status 6 gives 开启 for the
 * first and second and 关闭 for the third. A negative word gives empty text.
 */
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.DeviceStatus
{
    public class ExpandOutputStatus : AccessStatusItem
    {
        public ExpandOutputStatus(short st) : base(st)
        {
        }

        public string expandString
        {
            get
            {
                if (status < 0)
                    return "";

                StringBuilder builder = new StringBuilder();
                builder.Append("扩展输出1:");
                if ((status & 4) > 0)
                    builder.Append("开启,");
                else
                    builder.Append("关闭,");

                builder.Append("扩展输出2:");
                if ((status & 2) > 0)
                    builder.Append("开启,");
                else
                    builder.Append("关闭,");

                builder.Append("扩展输出3:");
                if ((status & 1) > 0)
                    builder.Append("开启");
                else
                    builder.Append("关闭");
                return builder.ToString();
            }
        }
    }
}
