/*
 * Lists the combination-door privilege groups for one ID type and lets the user add, edit and
 * delete them. The ID type given to the constructor filters both the refresh and the controller
 * lookup, while the controller choice offers every access controller. Adding stores an empty group
 * first and then opens the same edit dialog that saving uses, passing it the group and the full
 * employee list.
 */
using DalsaVo;
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using Unity.Resolution;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 一种标识（卡号、IC卡或指纹）的组合开门权限表：在所选控制器上新增组合，编辑或删除组合。
    /// </summary>
    public class ComboPrivilegeGroupViewModel : DataGridWindowViewModelBase
    {
        private IDType idType;
        private PrivilegeGroupManagement doGroup = new PrivilegeGroupManagement();
        private DeviceManagement doDevice = new DeviceManagement();
        private EmployeeManagement doEmployee = new EmployeeManagement();

        public ComboPrivilegeGroupViewModel(IDType bFinger)
            : base(WindowNames.ComboPrivilegeGroup)
        {
            idType = bFinger;
            ControllerList = doDevice.getAllDevice().FindAll(d => d.deviceType == DeviceType.AccessController);
        }

        public List<Device> ControllerList { get; private set; }
        public Device SelectedController { get; set; }

        public override string DataGridTittle
        {
            get { return string.Format("{0}组合开门", idType.GetName()); }
        }

        public override void doInitDataGrid()
        {
            // Columns bind by path on each PrivilegeGroup row. IDS.Count shows how many IDs the
            // group holds, and five read-only check boxes bind tunnel1 to tunnel5.
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "控制器名称", Binding = new Binding("controller.deviceName") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "通行时段", Binding = new Binding("timeGroup.name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn() { Header = "人数", Binding = new Binding("IDS.Count") { Mode = BindingMode.OneWay } });
            for (int i = 1; i <= 5; i++)
                MainGrid.Columns.Add(new DataGridCheckBoxColumn() { Header = "通道" + i, IsReadOnly = true, Binding = new Binding("tunnel" + i) { Mode = BindingMode.OneWay } });
        }

        public override void doRefresh()
        {
            doGroup.getAllGroup(_dataList, idType);
        }

        /// <summary>
        /// Fetched afresh from the grid's current item each time it is read.
        /// </summary>
        private PrivilegeGroup CurrentGroup { get { return getCurrentItem<PrivilegeGroup>(); } }

        public override bool doAddItem()
        {
            if (SelectedController == null)
            {
                UserMessageBox.Info("请选择控制器", "系统信息");
                return false;
            }
            // A null result means no system controller came back for this ID type on the chosen
            // device, which is reported to the user as offline.
            AccessDeviceInAccessSystem controller = doDevice.getAccessSsystemController(idType, SelectedController.sid);
            if (controller == null)
            {
                UserMessageBox.Info("该控制器已经下线，不能进行配置。", "系统信息");
                return false;
            }
            // bFingerGroup is true only when the ID type is FingerID.
            PrivilegeGroup group = new PrivilegeGroup() { controller = controller, bFingerGroup = idType == IDType.FingerID };
            // The group is stored before the dialog opens, so it remains even if the dialog makes
            // no change. After that the method returns true whatever the dialog reports.
            if (!doGroup.addGroup(group, idType))
            {
                UserMessageBox.Error("保存出错", "错误");
                return false;
            }
            editGroup(group);
            return true;
        }

        public override bool doSaveItem()
        {
            if (CurrentGroup == null)
                return false;
            if (CurrentGroup.controller == null)
            {
                UserMessageBox.Info("该控制器已经下线，不能进行配置。", "系统信息");
                return false;
            }
            return editGroup(CurrentGroup);
        }

        public override bool doDeleteItem()
        {
            if (CurrentGroup != null && UserMessageBox.Confirm("确定删除该组合吗？", "系统信息"))
                return CurrentGroup.delete();
            return false;
        }

        /// <summary>
        /// ParameterOverride matches by constructor parameter name, so currentGroup and emplist
        /// must match PrivilegeGroupEditViewModel's parameter names. The result is the dialog's
        /// MakeChange flag.
        /// </summary>
        private bool editGroup(PrivilegeGroup group)
        {
            List<Employee> emplist = new List<Employee>();
            doEmployee.getAllEmployee(emplist);
            return doShowDialog<PrivilegeGroupEditViewModel>(new ParameterOverride("currentGroup", group), new ParameterOverride("emplist", emplist)).MakeChange;
        }
    }
}
