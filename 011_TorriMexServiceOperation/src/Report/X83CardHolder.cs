/*
 * Card-holder report entry that also carries its access device.
 */
using TorriMex.ServiceOperation.Device;

namespace TorriMex.ServiceOperation.Report
{
    public class X83CardHolder : CardHolderReportInfo
    {
        public AccessDevice device { get; set; }
    }
}
