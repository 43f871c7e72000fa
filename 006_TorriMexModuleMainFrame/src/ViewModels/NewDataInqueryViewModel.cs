using System.Collections.Generic;
using TorriMex.ServiceOperation.NewAccess.Model;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Inquiry of the new access system: its commands and its card holder passages.
    /// </summary>
    public class NewDataInqueryViewModel : DataInqueryViewModel
    {
        public override InqueryType[] Types
        {
            get { return new[] { InqueryType.Cmd, InqueryType.Employee }; }
        }

        public override List<object> query()
        {
            List<object> list = new List<object>();
            if (CurrentType == InqueryType.Cmd)
                report.getNewAccessCmdReportList(list, StartTime, EndTime, CurrentDevice, CmdType.ALLNewAccessCmd);
            else if (CurrentType == InqueryType.Employee)
                report.getNewAccessCardHolderReportList(list, dayTables(), CurrentDevice, SearchText, SearchType);
            return list;
        }
    }
}
