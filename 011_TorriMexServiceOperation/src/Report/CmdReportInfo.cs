/*
 * Report entry that adds a command object to the shared report fields.
 */
using TorriMex.ServiceOperation.Cmd;

namespace TorriMex.ServiceOperation.Report
{
    public class CmdReportInfo : ReportInfo
    {
        public CmdInfo cmdInfo { get; set; }
    }
}
