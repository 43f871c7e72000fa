/*
 * Lists access combinations in a grid and lets the user add, edit and delete them for a chosen
 * controller tunnel. doGetController picks a tunnel through a single-select dialog, stores it in
 * CurrentTunnel and restarts the refresh. doRefresh then reloads _dataList from ComboService,
 * filtered by that tunnel when one is set. Add and edit both open ComEditViewModel with the combo
 * passed as currentPri: a new ComboInfo for add, the selected row for edit. The do* overrides
 * return false when they do nothing.
 */
using TorriMex.Common.Events;
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.Local.ViewModels;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class ComboManagementViewModel : LocalComboManagementViewModel
    {
        /// <summary>
        /// This is the backing field for GetControllerCommand, which creates the command on first
        /// read and reuses it afterwards.
        /// </summary>
        public DelegateCommand _GetControllerCommand;

        public ComboManagementViewModel()
            : base()
        {

        }

        /// <summary>
        /// Each column binds to a path on the ComboInfo row, including the nested
        /// tunnel.deviceName, scheduInfo.name and holidayInfo.name. Every binding is OneWay, so the
        /// grid never writes back into the row.
        /// </summary>
        public override void doInitDataGrid()
        {
            // The column headers are kept in the view's own language.
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "设备名称", Binding = new Binding("tunnel.deviceName") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "组合类型", Binding = new Binding("ComboTypeString") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "组合人数", Binding = new Binding("comboCount") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "开锁方式", Binding = new Binding("UnlockTypeString") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "排班", Binding = new Binding("scheduInfo.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "节假日", Binding = new Binding("holidayInfo.name") { Mode = BindingMode.OneWay } });
        }

        /// <summary>
        /// Always returns true, so the base class's showName option is turned on for this view.
        /// </summary>
        public override bool showName
        {
            get
            {
                return true;
            }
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

        private AccessTunnel _currentTunnel;
        /// <summary>
        /// The setter raises CurrentTunnel's change notification, so bound views show the newly
        /// picked controller.
        /// </summary>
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
            // The picker is single-select. emWI 0 and empty lockType and devId strings are passed
            // as constructor overrides.
            SelectNewAccessViewModel dialog = getDialog<SelectNewAccessViewModel>(
                new Unity.Resolution.ParameterOverride("mutileSelect", false),
                new Unity.Resolution.ParameterOverride("emWI", 0),
                new Unity.Resolution.ParameterOverride("lockType", ""),
                new Unity.Resolution.ParameterOverride("devId", "")
                );
            dialog.ShowDialog();
            // Cancelling or choosing nothing clears CurrentTunnel, which leaves the next refresh
            // query without a tunnel filter.
            if (dialog.SelectedList != null && dialog.SelectedList.Count > 0)
            {
                CurrentTunnel = dialog.SelectedList[0];
            }
            else
            {
                CurrentTunnel = null;
            }
            // The refresh runs in both branches, so the grid follows the selection even when it
            // was cleared.
            doStartRefresh();
        }

        public override bool doAddItem()
        {
            // A combo needs a tunnel, so adding is refused with an error until a controller is
            // chosen.
            if (CurrentTunnel == null)
            {
                UserMessageBox.Error("请先选择控制器", "错误");
                return false;
            }
            // A new combo defaults to unlockType 1 and comboType 0. Its id is not set here, and
            // ComEditViewModel.doSaveCombo calls add when the id is 0 or less.
            ComboInfo newCom = new ComboInfo();
            newCom.tunnel = CurrentTunnel;
            newCom.tunnelId = CurrentTunnel.id;
            newCom.unlockType = 1;
            newCom.comboType = 0;
            doShowDialog<ComEditViewModel>(new Unity.Resolution.ParameterOverride("currentPri", newCom));
            return true;
        }

        public override bool doSaveItem()
        {
            // Editing works on the grid's current row. With no selection it returns false and
            // opens nothing.
            ComboInfo currentPri = getCurrentItem<ComboInfo>();
            if (currentPri == null)
            {
                return false;
            }
            doShowDialog<ComEditViewModel>(new Unity.Resolution.ParameterOverride("currentPri", currentPri));
            return true;
        }

        public override bool doDeleteItem()
        {
            ComboInfo currentPri = getCurrentItem<ComboInfo>();
            if (currentPri == null)
            {
                return false;
            }
            // Deletion needs the user's confirmation. Declining returns false; otherwise the
            // result of delete is returned.
            if (UserMessageBox.Confirm("确定要删除该记录吗？", "系统信息") == false)
            {
                return false;
            }
            return currentPri.delete();
        }

        public override void doRefresh()
        {
            // The list is cleared first, so rows from a previously selected tunnel do not remain.
            _dataList.Clear();
            ComboQuery query = new ComboQuery();
            if (CurrentTunnel != null)
            {
                query.tunnelId = CurrentTunnel.id + "";
            }
            _dataList.AddRange(ComboService.Instance.list(query));
        }
    }
}
