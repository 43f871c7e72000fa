/*
 * Lists the local schedules in a data grid and opens LocalScheduleViewModel to add or edit one.
 * Each refresh first makes sure the privilege file is loaded through checkFile, then copies
 * LocalDataManagement's schedules into the grid. Picking a door controller stores it in
 * CurrentTunnel and refreshes the list.
 */
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Unity.Resolution;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    /// <summary>
    /// 排班管理的
    /// </summary>
    public class ScheduleManagementViewModel : LocalViewModel
    {
        public ScheduleManagementViewModel()
            : base("排班管理")
        {
        }

        public bool showName
        {
            get { return false; }
        }

        public override void doInitDataGrid()
        {
            // One name column and seven weekday columns; each day shows timeGroupN.name through a
            // one-way binding, so the grid is read-only.
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "名称", Binding = new Binding("name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周一", Binding = new Binding("timeGroup1.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周二", Binding = new Binding("timeGroup2.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周三", Binding = new Binding("timeGroup3.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周四", Binding = new Binding("timeGroup4.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周五", Binding = new Binding("timeGroup5.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周六", Binding = new Binding("timeGroup6.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周日", Binding = new Binding("timeGroup7.name") { Mode = BindingMode.OneWay } });
        }
        public DelegateCommand _GetControllerCommand;
        public DelegateCommand GetControllerCommand
        {
            get
            {
                if (_GetControllerCommand == null)
                    _GetControllerCommand = new DelegateCommand(() =>
                    {
                        doGetController();
                    });

                return _GetControllerCommand;
            }
        }


        private AccessTunnel _currentTunnel;
        public AccessTunnel CurrentTunnel
        {
            get { return _currentTunnel; }
            set { _currentTunnel = value; RaisePropertyChanged("CurrentTunnel"); }
        }

        /// <summary>
        /// 获取并且选择门禁
        /// </summary>
        private void doGetController()
        {
            // The selector is opened for single selection with emWI 0 and empty lockType and devId
            // filters.
            SelectNewAccessViewModel modelSelect = getDialog<SelectNewAccessViewModel>(
                new ParameterOverride("mutileSelect", false),
                new ParameterOverride("emWI", 0),
                new ParameterOverride("lockType", ""),
                new ParameterOverride("devId", ""));
            modelSelect.ShowDialog();
            // A cancelled or empty selection leaves CurrentTunnel unchanged and skips the refresh.
            if (modelSelect.SelectedList != null && modelSelect.SelectedList.Count > 0)
            {
                CurrentTunnel = modelSelect.SelectedList[0];
                doStartRefresh();
            }
        }

        public override bool doAddItem()
        {
            // Adding is refused once 128 schedules are listed; for example, with 127 rows a new
            // one may still be added.
            if (_dataList.Count >= 128)
            {
                UserMessageBox.Error(string.Format("系统最大仅支持{0}个排班记录", 128), "错误");
                return false;
            }
            ScheduleInfo info = new ScheduleInfo();
            // A new, empty ScheduleInfo is passed to the editor; it is stored only if the editor's
            // save succeeds.
            doShowDialog<LocalScheduleViewModel>(new ParameterOverride("info", info));
            return true;
        }

        public override bool doDeleteItem()
        {
            ScheduleInfo info = getCurrentItem<ScheduleInfo>();
            if (info != null)
            {
                if (UserMessageBox.Confirm("确定要删除该排班吗？", "系统信息"))
                {
                    // Removal happens only after confirmation; the result of
                    // LocalDataManagement.delete is returned.
                    return LocalDataManagement.Instance.delete(info);
                }
            }
            return false;
        }

        public override bool doSaveItem()
        {
            ScheduleInfo info = getCurrentItem<ScheduleInfo>();
            if (info != null)
            {
                // The selected ScheduleInfo itself is passed to the editor, so its fields are
                // changed in place while the dialog edits them.
                doShowDialog<LocalScheduleViewModel>(
                    new ParameterOverride("info", info));
                return true;
            }
            return false;
        }

        public override void doRefresh()
        {
            _dataList.Clear();
            // The grid stays empty when no privilege file could be loaded; otherwise it is filled
            // with every schedule in scheduleDic.
            if (checkFile())
            {
                _dataList.Clear();
                _dataList.AddRange(LocalDataManagement.Instance.scheduleDic.Values);
            }
        }
    }
}
