/*
 * Common base for report entries, holding device, event time, region and door details as display
 * strings that subclasses or callers set.
 */
namespace TorriMex.ServiceOperation.Report
{
    public class ReportInfo
    {
        public string reporter { get { return @""; } }
        public string deviceId { get; set; }
        public string deviceName { get; set; }
        public string eventTime { get; set; }
        public string region { get; set; }
        public string doorName { get; set; }
    }
}
