/*
 * Runs a report query of the chosen kind on a thread-pool thread and hands the rows and their
 * column layout back to the UI thread. CurrentDevice follows the tree selection through the
 * constructor's subscription. QueryCommand fixes the kind, calls query(), which switches on
 * CurrentType to a ReportManagement method that fills a list, and then sets Columns and Results
 * for that kind together on the UI dispatcher. dayTables turns the StartTime–EndTime span into
 * table names for those report calls. NewDataInqueryViewModel overrides Types, getColumns and
 * query to narrow the kinds offered.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.Module.MainFrame.Events;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Report;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Data inquiry: the records of one kind between two dates, read from the server's day tables
    /// (H + yyyyMMdd), for the device selected in the tree or, when a region is selected, for all.
    /// </summary>
    public class DataInqueryViewModel : ViewModelBase
    {
        /// <summary>
        /// Protected so NewDataInqueryViewModel's query can call its new access report methods on
        /// this same instance.
        /// </summary>
        protected readonly ReportManagement report = new ReportManagement();
        private InqueryType _currentType;
        private Device _currentDevice;
        private List<object> _results = new List<object>();
        private string[,] _columns;
        private DelegateCommand _queryCommand;

        public DataInqueryViewModel()
        {
            // Types is virtual, so even inside the base constructor this takes the subclass's
            // first kind: Event here, Cmd in NewDataInqueryViewModel.
            _currentType = Types[0];
            StartTime = DateTime.Today;
            EndTime = DateTime.Today;
            SearchText = string.Empty;
            // node.data as Device is null for any node whose data is not a Device, such as a
            // region node, so selecting one clears CurrentDevice.
            EventAggregator.GetEvent<TreeViewSelectedItemChangedEvent>().Subscribe(node => CurrentDevice = node.data as Device);
        }

        /// <summary>
        /// Builds a new array on every read; its first entry is the kind selected at start.
        /// </summary>
        public virtual InqueryType[] Types
        {
            get
            {
                return new[] { InqueryType.Event, InqueryType.Cmd, InqueryType.Employee, InqueryType.System,
                    InqueryType.EventStatistics, InqueryType.ExceptionRecord };
            }
        }

        public InqueryType CurrentType
        {
            get { return _currentType; }
            set { _currentType = value; RaisePropertyChanged("CurrentType"); }
        }

        /// <summary>
        /// The day-table kinds use only the date part, through dayTables, while the Cmd query
        /// receives StartTime and EndTime whole; neither property raises change notification.
        /// </summary>
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public Device CurrentDevice
        {
            get { return _currentDevice; }
            set { _currentDevice = value; RaisePropertyChanged("CurrentDevice"); }
        }

        /// <summary>
        /// Card holder records: the text looked for, and where.
        /// </summary>
        public string SearchText { get; set; }

        public ReportSearchType SearchType { get; set; }

        /// <summary>
        /// Exception records: the server's exception tables to read, separated by commas.
        /// </summary>
        public string ExceptionTables { get; set; }

        public List<object> Results
        {
            get { return _results; }
            private set { _results = value; RaisePropertyChanged("Results"); }
        }

        /// <summary>
        /// Header and binding path of each column of the rows shown; the view's grid is built
        /// from them.
        /// </summary>
        public string[,] Columns
        {
            get { return _columns; }
            private set { _columns = value; RaisePropertyChanged("Columns"); }
        }

        public DelegateCommand QueryCommand
        {
            get
            {
                if (_queryCommand == null)
                    _queryCommand = new DelegateCommand(() => ThreadPool.QueueUserWorkItem(s =>
                    {
                        try
                        {
                            // Read once here so that the columns set afterwards belong to the kind
                            // this query ran for, even if CurrentType changes while it runs.
                            InqueryType type = CurrentType;
                            // Runs on the pool thread, so query reads the dates, device and search
                            // values from there rather than from the UI thread.
                            List<object> list = query();
                            // Both properties raise change notification, so they are assigned on
                            // the UI thread in one callback, Columns before Results.
                            InvokeOnUIDispatcher(() => { Columns = getColumns(type); Results = list; });
                        }
                        catch (Exception ex)
                        {
                            // A failure is only logged; Columns and Results keep the previous
                            // query's values.
                            DalsaVo.Logger.Exception("数据查询出现异常", ex);
                        }
                    }));
                return _queryCommand;
            }
        }

        /// <summary>
        /// The columns of the rows query() gives for the type.
        /// </summary>
        public virtual string[,] getColumns(InqueryType type)
        {
            switch (type)
            {
                case InqueryType.Event:
                    return new[,] { { "设备编号", "deviceId" }, { "设备名称", "deviceName" }, { "门", "doorName" }, { "事件名称", "eventInfo.eventName" },
                        { "事件类型", "eventInfo.eventLevelStr" }, { "事件详细", "eventInfo.eventDetail" }, { "附加信息", "extraEventInfo" },
                        { "发生时间", "eventTime" }, { "图片", "strHaveImage" } };
                case InqueryType.Cmd:
                    return new[,] { { "设备编号", "deviceId" }, { "设备名称", "deviceName" }, { "指令", "cmdInfo.cmdTypeStr" },
                        { "发送者", "cmdInfo.sender" }, { "回复", "cmdInfo.ackStr" }, { "发送时间", "eventTime" } };
                case InqueryType.Employee:
                    return new[,] { { "卡号", "cardId" }, { "姓名", "name" }, { "工号", "employeeId" }, { "单位", "company" }, { "部门", "department" },
                        { "设备名称", "deviceName" }, { "门", "doorName" }, { "事件名称", "eventInfo.eventName" }, { "附加信息", "extraEventInfo" },
                        { "发生时间", "eventTime" } };
                case InqueryType.System:
                    return new[,] { { "事件名称", "eventName" }, { "事件类型", "eventType" }, { "发生时间", "eventTime" } };
                case InqueryType.EventStatistics:
                    return new[,] { { "设备编号", "deviceId" }, { "设备名称", "deviceName" }, { "开启次数", "inUsintEventCount" },
                        { "折叠次数", "vacantEventCount" }, { "每小时平均开启次数", "inUsingAverage" }, { "平均使用时间(分钟)", "usingLastAverage" } };
                case InqueryType.ExceptionRecord:
                    return new[,] { { "设备编号", "deviceId" }, { "设备名称", "deviceName" }, { "门", "doorName" }, { "通道", "exTunnelIndex" },
                        { "异常信息", "exInfo" }, { "状态", "exStatus" }, { "发生时间", "eventTime" } };
            }
            // A kind not listed gets a 0×2 table: the same header-and-path shape, but no columns.
            return new string[0, 2];
        }

        protected List<string> dayTables()
        {
            List<string> tables = new List<string>();
            // One name per calendar day, both ends included: an end on the day after the start
            // gives two names, an end on the same day gives one, and an end before the start gives
            // none, so the report call gets an empty table list.
            for (DateTime day = StartTime.Date; day <= EndTime.Date; day = day.AddDays(1))
                tables.Add("H" + day.ToString("yyyyMMdd"));
            return tables;
        }

        public virtual List<object> query()
        {
            List<object> list = new List<object>();
            // A kind not listed here returns the empty list.
            switch (CurrentType)
            {
                case InqueryType.Event:
                    report.getEventReportList(list, dayTables(), CurrentDevice, EventLevel.All);
                    break;
                case InqueryType.Cmd:
                    // Commands are read by time range, not from the day tables.
                    report.getCmdReportList(list, StartTime, EndTime, CurrentDevice, CmdType.AllCmd);
                    break;
                case InqueryType.Employee:
                    report.getCardHolderReportList(list, dayTables(), CurrentDevice, SearchText, SearchType);
                    break;
                case InqueryType.System:
                    // System events take no device, so the tree selection does not narrow them.
                    report.getSystemEventReportList(list, dayTables());
                    break;
                case InqueryType.EventStatistics:
                    report.getEventStatistics(list, dayTables(), CurrentDevice);
                    break;
                case InqueryType.ExceptionRecord:
                    // ExceptionTables is passed on as it stands, null if it was never set.
                    Dictionary<string, string> where = new Dictionary<string, string>();
                    where["exTableNameListStr"] = ExceptionTables;
                    // deviceId is read as hexadecimal and sent as decimal text, e.g. "1A" becomes
                    // "26"; text that is not hex throws FormatException, which QueryCommand
                    // catches and logs.
                    if (CurrentDevice != null)
                        where["devId"] = Convert.ToInt64(CurrentDevice.deviceId, 16).ToString();
                    report.ExceptionRecord(list, where, CurrentDevice);
                    break;
            }
            return list;
        }
    }
}
