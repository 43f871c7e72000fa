/*
 * Shows the events from a local event file as a read-only grid, and fills in each event's person
 * name from the access-rights file when the event has none. Each refresh first makes sure both
 * files can be loaded. When a file's default path is missing, the user is asked to pick one by
 * hand, and both files are then reloaded from disk. The search and reset commands only set the
 * name and card filters and then refresh. doRefresh does the loading, the name lookup and the
 * filtering, in that order.
 */
using DalsaVo.Text;
using TorriMex.Common.CustomControl;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalEventManagementViewModel : DataGridWindowViewModelBase
    {
        /// <summary>
        /// Path of the event file. It is empty until the first check; after that, the default or
        /// user-chosen path is kept and reused by every later refresh.
        /// </summary>
        private string fileName = "";

        /// <summary>
        /// One dialog instance is shared by checkFile and checkPriFile.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();
        /// <summary>
        /// Holds the loaded events: checkFile fills it and doRefresh reads its eventList.
        /// </summary>
        private LocalEventManagement management = new LocalEventManagement();

        public string defaultFileName
        {
            get
            {
                return "EVENT.ED";
            }
        }

        public LocalEventManagementViewModel()
            : base("本地事件列表")
        {
        }

        /// <summary>
        /// The grid is view-only. The add, edit and delete buttons are hidden, and every column
        /// binds one way to a property of the EventInfo rows.
        /// </summary>
        public override void doInitDataGrid()
        {
            base.AddButtonVisibility = false;
            base.EditButtonVisibility = false;
            base.DeleteButtonVisibility = false;
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "姓名",
                Binding = new Binding("name") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "卡号",
                Binding = new Binding("cardNoString") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "指纹",
                Binding = new Binding("fingerInfo") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "事件名称",
                Binding = new Binding("EventName") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "发生时间",
                Binding = new Binding("eventTimeString") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "门类型",
                Binding = new Binding("doorType") { Mode = BindingMode.OneWay }
            });
        }
        /// <summary>
        /// Returns true only when the event file exists and loadFileData accepts it. The work runs
        /// on the UI dispatcher because it can show a confirm box and a file dialog. openOk is read
        /// after the call returns, so the result depends on the action having finished by then.
        /// </summary>
        protected bool checkFile()
        {
            var openOk = false;
            this.InvokeWaitOnUIDispatcher(new Action(() =>
            {
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    // The default path is looked up only while no path is stored, so a path the
                    // user picked earlier wins over the default.
                    fileName = management.getFilePath(defaultFileName);
                }
                if (!File.Exists(fileName))
                {
                    // If the user declines or cancels, fileName keeps the missing path. The check
                    // below then returns false without a message, and the user is asked again on
                    // the next refresh.
                    if (Module.Message.UserMessageBox.Confirm("未找到默认路径的事件文件，是否手动打开？", "系统信息"))
                    {
                        System.Windows.Forms.DialogResult result = openFile.ShowDialog();
                        if (System.Windows.Forms.DialogResult.OK == result)
                        {
                            fileName = openFile.FileName;
                        }
                    }
                }
                if (File.Exists(fileName))
                {
                    // The file is loaded on every check, so each refresh rereads it from disk. A
                    // load failure shows an error and leaves openOk false.
                    if (management.loadFileData(fileName))
                    {
                        openOk = true;
                    }
                    else
                    {
                        Module.Message.UserMessageBox.Error("数据格式不正确，无法加载！", "错误");
                    }
                }
            }));
            return openOk;
        }

        private DelegateCommand _InqueryCommand;
        public DelegateCommand InqueryCommand
        {
            get
            {
                if (_InqueryCommand == null)
                {
                    _InqueryCommand = new DelegateCommand(doSearch);
                }
                return _InqueryCommand;
            }
        }

        /// <summary>
        /// Searching is just a refresh; doRefresh reads the filters from Name and CardNo.
        /// </summary>
        private void doSearch()
        {
            doStartRefresh();
        }

        private DelegateCommand _ResetInqueryCommand;
        public DelegateCommand ResetInqueryCommand
        {
            get
            {
                if (_ResetInqueryCommand == null)
                {
                    _ResetInqueryCommand = new DelegateCommand(doResetInquery);
                }
                return _ResetInqueryCommand;
            }
        }

        /// <summary>
        /// Clearing both filters before refreshing makes doRefresh skip filtering and show every
        /// event.
        /// </summary>
        private void doResetInquery()
        {
            Name = "";
            CardNo = "";
            doStartRefresh();
        }

        private string _cardNo;
        public string CardNo
        {
            get
            {
                return this._cardNo;
            }
            set
            {
                this._cardNo = value;
                RaisePropertyChanged("CardNo");
            }
        }

        private string _name;
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Access-file path, cached the same way as fileName. Its data goes into the shared
        /// LocalDataManagement instance, not into this view model.
        /// </summary>
        private string priFileName = "";
        private Dictionary<string, PriInfo> priDic = new Dictionary<string, PriInfo>();
        /// <summary>
        /// Same flow as checkFile, but for the access file. It loads through
        /// LocalDataManagement.Instance, whose data the other local view models also read.
        /// </summary>
        protected bool checkPriFile()
        {
            var openOk = false;
            this.InvokeWaitOnUIDispatcher(new Action(() =>
            {
                if (string.IsNullOrWhiteSpace(priFileName))
                {
                    priFileName = LocalDataManagement.Instance.getFilePath("ACCESS.AD");
                }
                if (!File.Exists(priFileName))
                {
                    if (Module.Message.UserMessageBox.Confirm("未找到默认路径的权限文件，是否手动打开？", "系统信息"))
                    {
                        System.Windows.Forms.DialogResult result = openFile.ShowDialog();
                        if (System.Windows.Forms.DialogResult.OK == result)
                        {
                            priFileName = openFile.FileName;
                        }
                    }
                }
                if (File.Exists(priFileName))
                {
                    if (LocalDataManagement.Instance.loadFileData(priFileName))
                    {
                        openOk = true;
                    }
                    else
                    {
                        Module.Message.UserMessageBox.Error("数据格式不正确，无法加载！", "错误");
                    }
                }
            }));
            return openOk;
        }

        public override void doRefresh()
        {
            // The access file is checked first. Because of &&, the event file is not checked or
            // loaded when the access file fails, and the grid keeps its previous rows.
            if (checkPriFile() && checkFile())
            {
                _dataList.Clear();
                // The dictionary is keyed by idString. The loop below uses it to find a person's
                // name for events that carry only an id.
                priDic = LocalDataManagement.Instance.getPriDic();
                List<EventInfo> datas = management.eventList;
                // Names are filled in before the filters, so an event that carries only an id is
                // found by the name from the access file. The lookup writes into the EventInfo
                // objects themselves, so a filled name stays on them.
                foreach (EventInfo e in datas)
                {
                    if (e.haveIdInfo() && string.IsNullOrWhiteSpace(e.name) && priDic.ContainsKey(e.idString))
                    {
                        e.name = priDic[e.idString].name;
                    }
                }
                // Both filters are exact, case-sensitive matches combined with AND. For example,
                // Name "abc" and CardNo "1001" keep only events whose name equals "abc" and whose
                // cardNoString equals "1001". Whitespace-only filters count as empty.
                if (!String.IsNullOrWhiteSpace(_name) || !string.IsNullOrWhiteSpace(_cardNo))
                {
                    if (!String.IsNullOrWhiteSpace(_name))
                    {
                        datas = datas.Where(s => _name.Equals(s.name)).ToList();
                    }
                    if (!string.IsNullOrWhiteSpace(_cardNo))
                    {
                        datas = datas.Where(s => _cardNo.Equals(s.cardNoString)).ToList();
                    }
                }

                // With no filter set, datas is still management.eventList itself, so the grid
                // shows the same EventInfo objects the manager holds.
                _dataList.AddRange(datas);
            }
        }

    }
}
