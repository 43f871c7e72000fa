/*
 * Report entry for an event, with its id, image availability and extra text.
 */
using TorriMex.ServiceOperation.Event;

namespace TorriMex.ServiceOperation.Report
{
    public class EventReportInfo : ReportInfo
    {
        public EventReportInfo()
        {
            // The event object is only set here, so it is never null after construction.
            eventInfo = new SysaNiaEvent();
        }

        public long evtId { get;set;}
        public SysaNiaEvent eventInfo { get; private set; }
        public bool haveImage { get; set; }
        /// <summary>
        /// Display text is derived from haveImage, and the yes text asks the user to double-click.
        /// </summary>
        public string strHaveImage
        {
            get { return haveImage ? @"是(双击查看)" : @"否"; }
        }
        public string extraEventInfo { get; set; }
    }
}
