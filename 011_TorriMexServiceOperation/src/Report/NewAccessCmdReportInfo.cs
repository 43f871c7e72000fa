/*
 * Report entry that adds a new-access command to the shared report fields.
 */
using TorriMex.ServiceOperation.NewAccess.Model;

namespace TorriMex.ServiceOperation.Report
{
    public class NewAccessCmdReportInfo : ReportInfo
    {
        public NewAccessCmd cmdInfo { get; set; }
    }
}
