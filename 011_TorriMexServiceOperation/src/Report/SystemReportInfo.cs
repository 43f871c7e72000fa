/*
 * Report entry with an event name and a fixed type of "系统信息" (system information).
 */
namespace TorriMex.ServiceOperation.Report
{
	public class SystemReportInfo : ReportInfo
	{
		public string eventName { get; set; }
		public string eventType { get => "系统信息"; }
	}
}
