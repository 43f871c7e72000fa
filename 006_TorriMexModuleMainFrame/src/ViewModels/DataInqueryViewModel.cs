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
        protected readonly ReportManagement report = new ReportManagement();
        private InqueryType _currentType;
        private Device _currentDevice;
        private List<object> _results = new List<object>();
        private DelegateCommand _queryCommand;

        public DataInqueryViewModel()
        {
            _currentType = Types[0];
            StartTime = DateTime.Today;
            EndTime = DateTime.Today;
            SearchText = string.Empty;
            EventAggregator.GetEvent<TreeViewSelectedItemChangedEvent>().Subscribe(node => CurrentDevice = node.data as Device);
        }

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

        public DelegateCommand QueryCommand
        {
            get
            {
                if (_queryCommand == null)
                    _queryCommand = new DelegateCommand(() => ThreadPool.QueueUserWorkItem(s =>
                    {
                        List<object> list = query();
                        InvokeOnUIDispatcher(() => Results = list);
                    }));
                return _queryCommand;
            }
        }

        protected List<string> dayTables()
        {
            List<string> tables = new List<string>();
            for (DateTime day = StartTime.Date; day <= EndTime.Date; day = day.AddDays(1))
                tables.Add("H" + day.ToString("yyyyMMdd"));
            return tables;
        }

        public virtual List<object> query()
        {
            List<object> list = new List<object>();
            switch (CurrentType)
            {
                case InqueryType.Event:
                    report.getEventReportList(list, dayTables(), CurrentDevice, EventLevel.All);
                    break;
                case InqueryType.Cmd:
                    report.getCmdReportList(list, StartTime, EndTime, CurrentDevice, CmdType.AllCmd);
                    break;
                case InqueryType.Employee:
                    report.getCardHolderReportList(list, dayTables(), CurrentDevice, SearchText, SearchType);
                    break;
                case InqueryType.System:
                    report.getSystemEventReportList(list, dayTables());
                    break;
                case InqueryType.EventStatistics:
                    report.getEventStatistics(list, dayTables(), CurrentDevice);
                    break;
                case InqueryType.ExceptionRecord:
                    Dictionary<string, string> where = new Dictionary<string, string>();
                    where["exTableNameListStr"] = ExceptionTables;
                    if (CurrentDevice != null)
                        where["devId"] = Convert.ToInt64(CurrentDevice.deviceId, 16).ToString();
                    report.ExceptionRecord(list, where, CurrentDevice);
                    break;
            }
            return list;
        }
    }
}
