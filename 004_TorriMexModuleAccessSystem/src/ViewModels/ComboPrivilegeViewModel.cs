/*
 * Backs the per-employee privilege window for one identity of that employee, which is the IC card
 * unless a subclass passes another IDType. The constructor selects that identity and loads card
 * and fingerprint data once to build the IC and finger display strings. The grid lists the
 * identity's PrivilegeInfo rows, which doRefresh reloads, and the report-loss and lift commands
 * change the identity and then refresh. Adding and editing open ComboPrivilegeEditViewModel, and
 * both editing and deleting are refused when the selected row's controller is not online.
 */
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    public class ComboPrivilegeViewModel : DataGridWindowViewModelBase
    {
        public Employee CEmployee;
        public string IC { get; private set; }
        public string finger { get; private set; }
        /// <summary>
        /// Reads CurrentID without a null check, so binding this requires the employee to have a
        /// current ID of the type the constructor selects.
        /// </summary>
        public string Status { get { return CurrentID.bNormal ? "正常" : "挂失中"; } }
        public string CurrentEmployee { get; private set; }
        private IDInfo _currentID;
        /// <summary>
        /// Assigning through the setter raises CurrentID, while the constructor writes _currentID
        /// directly.
        /// </summary>
        public IDInfo CurrentID
        {
            get { return _currentID; }
            set
            {
                _currentID = value;

                RaisePropertyChanged("CurrentID");

            }
        }

        private PrivilegeGroupManagement doGroup = new PrivilegeGroupManagement();
        private DelegateCommand _reportLossCommand;

        /// <summary>
        /// Defaults to the IC card identity and this window's name; the protected overload lets a
        /// derived window reuse the same logic for another identity type.
        /// </summary>
        public ComboPrivilegeViewModel(Employee currentEmployee)
            : this(currentEmployee, WindowNames.ComboPrivilegeView, IDType.ICCard)
        {
        }

        protected ComboPrivilegeViewModel(Employee currentEmployee, string windowName, IDType type)
            : base(windowName)
        {

            this.CEmployee = currentEmployee;
            // Selects the given identity type as the current identity before currentInfo is read on
            // the next line.
            currentEmployee.setCurrentInfo(type);

            _currentID = currentEmployee.currentInfo;

            this.CurrentEmployee = currentEmployee.name;

            CEmployee = currentEmployee;

            if (currentEmployee != null)
            {
                // Card data is fetched only when absent, so an employee that already carries
                // icCardInfo is not reloaded.
                if (currentEmployee.icCardInfo == null)
                {
                    currentEmployee.getICCardInfo();
                }
            }


            // Checked again after the fetch: if the lookup still yields nothing, a placeholder
            // text is shown instead of a card number.
            if (currentEmployee.icCardInfo == null)
            {
                IC = "尚未分配卡号";
            }
            else
                IC = currentEmployee.icCardInfo.IDStr;

            // Fingerprints are loaded only when the list is empty, and the displayed text rests on
            // assignFingerCount, so any count above zero reads as collected.
            if (currentEmployee.FingerList.Count == 0)
            {
                currentEmployee.getFingerList();
            }

            finger = currentEmployee.assignFingerCount > 0 ? "已采集指纹" : "未采集指纹";
        }
        public DelegateCommand ReportLossCommand
        {
            get
            {
                if (_reportLossCommand == null) _reportLossCommand = new DelegateCommand(doReportloss);
                return _reportLossCommand;
            }
        }

        private void doReportloss()
        {
            // The identity is changed before doStartRefresh is called, so any refresh it starts
            // sees the new state.
            this.CurrentID.reportLoss();
            this.doStartRefresh();
        }

        private DelegateCommand _hangingSolutionCommand;
        public DelegateCommand HangingSolutionCommand
        {
            get
            {
                if (_hangingSolutionCommand == null) _hangingSolutionCommand = new DelegateCommand(doHangingSolution);
                return _hangingSolutionCommand;
            }
        }


        private void doHangingSolution()
        {
            this.CurrentID.hangingSolution();

            this.doStartRefresh();
        }

        private bool _showTimeGroup = false;
        public bool ShowTimeGroup
        {
            get { return _showTimeGroup; }
            set
            {
                _showTimeGroup = value;
                RaisePropertyChanged("ShowTimeGroup");
            }
        }

        private DelegateCommand<string> _changeIDCommand;
        public DelegateCommand<string> ChangeIdCommand
        {
            get
            {
                if (_changeIDCommand == null) _changeIDCommand = new DelegateCommand<string>(doChangeID);
                return _changeIDCommand;
            }
        }
        /// <summary>
        /// int.Parse throws FormatException if the command parameter is not an integer string. The
        /// override names must match the BindingIDViewModel constructor parameters, since Unity
        /// resolves a ParameterOverride by name; empList holds the current employee or is empty.
        /// </summary>
        private void doChangeID(string item)
        {
            List<Employee> empList = new List<Employee>();

            if (CEmployee != null) empList.Add(CEmployee);

            this.doShowDialog<BindingIDViewModel>(new Unity.Resolution.ParameterOverride("empList", empList), new Unity.Resolution.ParameterOverride("CurrentItem", int.Parse(item)), new Unity.Resolution.ParameterOverride("comboReader", true));
        }


        public override void doInitDataGrid()
        {
            // Every column binds OneWay to a property of the PrivilegeInfo rows;
            // controller.deviceName is a nested path, so a row without a controller shows an empty
            // cell.
            this.MainGrid.Columns.Add(
              new DataGridTextColumn()
              {
                  Header = "控制器名称",
                  Binding = new Binding("controller.deviceName") { Mode = BindingMode.OneWay },
              });
            this.MainGrid.Columns.Add(
              new DataGridTextColumn()
              {
                  Header = "有效期",
                  Binding = new Binding("expirationDate") { Mode = BindingMode.OneWay },
              });
            this.MainGrid.Columns.Add(
            new DataGridTextColumn()
            {
                Header = "通行时段",
                Binding = new Binding("TimegroupInfo") { Mode = BindingMode.OneWay },
            });

            this.MainGrid.Columns.Add(
            new DataGridTextColumn()
            {
                Header = "验证方式",
                Binding = new Binding("VerifyTypeString") { Mode = BindingMode.OneWay },
            });

            this.MainGrid.Columns.Add(
                 new DataGridTextColumn()
                 {
                     Header = "通行密码",
                     Binding = new Binding("PasswordInfo") { Mode = BindingMode.OneWay },
                 });
            this.MainGrid.Columns.Add(
                  new DataGridTextColumn()
                  {
                      Header = "通行权限",
                      Binding = new Binding("EnableTunnelInfo") { Mode = BindingMode.OneWay },
                  });
            this.MainGrid.Columns.Add(
              new DataGridTextColumn()
              {
                  Header = "组合方式",
                  Binding = new Binding("comboString") { Mode = BindingMode.OneWay },
              });
        }

        /// <summary>
        /// The title embeds the employee name captured in the constructor.
        /// </summary>
        public override string DataGridTittle
        {
            get
            {
                return string.Format("单人权限表({0})", CurrentEmployee);
            }

        }

        public override void doRefresh()
        {
            this.RaisePropertyChanged("Status");

            // The list is fetched before _dataList is cleared, so if the fetch throws, the grid
            // keeps its previous rows.
            this.CurrentID.getPrivilegeList();
            this._dataList.Clear();
            foreach (PrivilegeInfo item in this.CurrentID.PrivilegeList)
                this._dataList.Add(item);
            this.RaisePropertyChanged("CurrentID");

        }

        public override bool doAddItem()
        {
            // A new FingerPrivilege with comboType AND is the starting value; the method returns
            // the dialog's MakeChange, so it is true only when the dialog reports a change.
            return this.doShowDialog<ComboPrivilegeEditViewModel>(
                new Unity.Resolution.ParameterOverride("currentEmployee", CEmployee),
            new Unity.Resolution.ParameterOverride("currentPrivilege", new FingerPrivilege() { comboType = ComboType.AND })).MakeChange;



        }

        public override bool doDeleteItem()
        {



            if (CurrentPrivilege != null)
            {
                // Deleting is refused unless the controller is online; an offline controller is
                // not loaded, so a missing one is refused too.
                if (CurrentPrivilege.controller == null || CurrentPrivilege.controller.status != DeviceCurrentStatus.Online)
                {
                    UserMessageBox.Info("该控制器已经下线，不能删除。", "系统信息");
                    return false;
                }

                if (UserMessageBox.Confirm(string.Format("确定删除{0}上的权限吗？", CurrentPrivilege.controller.deviceName), "系统信息"))
                {
                    // Returns the result of delete itself; no selection, an offline controller or
                    // a declined confirmation all return false.
                    return CurrentPrivilege.delete();
                }

            }

            return false;
        }

        public override bool doSaveItem()
        {
            if (CurrentPrivilege != null)
            {

                // A reported-loss identity blocks editing before the controller is checked, so
                // this message wins when both conditions apply.
                if (CurrentID.bReportLoss)
                {
                    UserMessageBox.Info("该标识已挂失，请恢复之后再操作", "系统信息");
                    return false;
                }

                // A selected row with no controller returns false without any message, unlike
                // doDeleteItem, which shows the offline notice in that case.
                if (CurrentPrivilege.controller != null)
                {
                    if (CurrentPrivilege.controller.status == DeviceCurrentStatus.Online)
                    {
                        return this.doShowDialog<ComboPrivilegeEditViewModel>(
                        new Unity.Resolution.ParameterOverride("currentEmployee", this.CEmployee),
                        new Unity.Resolution.ParameterOverride("currentPrivilege", this.CurrentPrivilege)).MakeChange;
                    }
                    else
                    {
                        UserMessageBox.Info("该控制器已经下线，不能进行配置。", "系统信息");
                        return false;
                    }

                }



            }
            return false;
        }

        /// <summary>
        /// Evaluated through getCurrentItem on each access, and every caller here null-checks it
        /// because nothing may be selected.
        /// </summary>
        public PrivilegeInfo CurrentPrivilege { get { return getCurrentItem<PrivilegeInfo>(); } }


        /// <summary>
        /// Null while no row is selected; otherwise the selected privilege's group list.
        /// </summary>
        public List<PrivilegeGroup> GroupList
        {
            get
            {
                if (CurrentPrivilege == null)
                    return null;
                else return CurrentPrivilege.PrivileGroupList;
            }
        }
    }
}
