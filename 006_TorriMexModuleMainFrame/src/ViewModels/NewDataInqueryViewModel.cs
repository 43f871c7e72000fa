/*
 * Narrows the base inquiry to the commands and card holder passages of the new access system and
 * routes both to ReportManagement's new access methods. Only the Cmd columns differ, adding a
 * command detail column; other kinds use the base layout.
 */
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

        public override string[,] getColumns(InqueryType type)
        {
            if (type == InqueryType.Cmd)
                return new[,] { { "设备编号", "deviceId" }, { "设备名称", "deviceName" }, { "指令", "cmdInfo.cmdTypeStr" },
                    { "指令详细", "cmdInfo.cmdDetail" }, { "发送者", "cmdInfo.sender" }, { "回复", "cmdInfo.ackStr" }, { "发送时间", "eventTime" } };
            return base.getColumns(type);
        }

        public override List<object> query()
        {
            List<object> list = new List<object>();
            if (CurrentType == InqueryType.Cmd)
                report.getNewAccessCmdReportList(list, StartTime, EndTime, CurrentDevice, CmdType.ALLNewAccessCmd);
            else if (CurrentType == InqueryType.Employee)
                report.getNewAccessCardHolderReportList(list, dayTables(), CurrentDevice, SearchText, SearchType);
            // Any other kind, which Types never offers here, returns an empty list.
            return list;
        }
    }
}
