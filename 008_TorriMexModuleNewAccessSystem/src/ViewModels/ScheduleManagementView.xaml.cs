/*
 * Manages the weekly schedules of one access tunnel in a data grid. The user first picks a single
 * tunnel through the selection dialog. The choice is stored in CurrentTunnel and triggers a
 * refresh, which loads only that tunnel's schedules. Adding is refused when no tunnel is chosen or
 * 128 rows are already listed. Each row shows the schedule name and one time group name per
 * weekday.
 */
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Unity.Resolution;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class ScheduleManagementViewModel : DataGridWindowViewModelBase
    {
        public DelegateCommand _GetControllerCommand;

        private AccessTunnel _currentTunnel;

        public ScheduleManagementViewModel() : base("排班管理")
        { }

        public bool showName
        {
            get
            {
                return true;
            }
        }

        public override void doInitDataGrid()
        {
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "名称", Binding = new Binding("name") { Mode = BindingMode.OneWay } });
            // Columns bind timeGroup1 to timeGroup7 in order, so timeGroup1 appears under Monday
            // and timeGroup7 under Sunday.
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周一", Binding = new Binding("timeGroup1.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周二", Binding = new Binding("timeGroup2.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周三", Binding = new Binding("timeGroup3.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周四", Binding = new Binding("timeGroup4.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周五", Binding = new Binding("timeGroup5.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周六", Binding = new Binding("timeGroup6.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "周日", Binding = new Binding("timeGroup7.name") { Mode = BindingMode.OneWay } });
        }

        public DelegateCommand GetControllerCommand
        {
            get
            {
                if (_GetControllerCommand == null)
                {
                    _GetControllerCommand = new DelegateCommand(doGetController);
                }
                return _GetControllerCommand;
            }
        }

        public AccessTunnel CurrentTunnel
        {
            get
            {
                return _currentTunnel;
            }

            set
            {
                _currentTunnel = value;
                RaisePropertyChanged("CurrentTunnel");
            }
        }

        private void doGetController()
        {
            // The dialog object is obtained first and shown on the next line; its selection is
            // read after it returns. Multi-select is off, and only the first entry of the result
            // is used.
            SelectNewAccessViewModel vm = getDialog<SelectNewAccessViewModel>(
                    new ParameterOverride("mutileSelect", false),
                    new ParameterOverride("emWI", (int)0),
                    new ParameterOverride("lockType", ""),
                    new ParameterOverride("devId", "")
                    );
            vm.ShowDialog();
            // With no selection, the current tunnel and the grid stay as they were.
            if (vm.SelectedList != null && vm.SelectedList.Count > 0)
            {
                CurrentTunnel = vm.SelectedList[0];

                // The refresh must run after CurrentTunnel is set, because doRefresh reads it to
                // build the query.
                doStartRefresh();
            }
        }

        public override bool doAddItem()
        {
            if (CurrentTunnel != null)
            {
                // The cap counts the rows listed for the chosen tunnel. With 127 rows one more is
                // allowed; with 128 the add is refused.
                if (_dataList.Count >= 128)
                {
                    UserMessageBox.Error(string.Format("系统最大仅支持{0}个排班记录", 128), "错误");
                    return false;
                }
                ScheduleInfo info = new ScheduleInfo();
                // The new schedule is bound to the chosen tunnel before the dialog opens.
                info.tunnelId = CurrentTunnel.id;
                doShowDialog<ScheduleViewModel>(new ParameterOverride("info", info));

                return true;
            }
            return false;
        }

        public override bool doDeleteItem()
        {
            ScheduleInfo del = getCurrentItem<ScheduleInfo>();
            if (del != null && UserMessageBox.Confirm("确定要删除该排班吗？", "系统信息"))
            {
                return del.delete();
            }
            return false;
        }

        public override bool doSaveItem()
        {
            ScheduleInfo update = getCurrentItem<ScheduleInfo>();
            if (update != null)
            {
                doShowDialog<ScheduleViewModel>(new ParameterOverride("info", update));
                return true;
            }
            return false;
        }

        public override void doRefresh()
        {
            _dataList.Clear();
            // The list is cleared first, so with no tunnel chosen the grid shows empty.
            if (CurrentTunnel != null)
            {
                ScheduleQuery query = new ScheduleQuery();
                query.tunnelId = CurrentTunnel.id + "";
                foreach (var item in ScheduleService.Instance.listAll(query))
                {
                    _dataList.Add(item);
                }
            }
        }
    }
}
