using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 给人员绑定卡号、IC卡号或指纹编号；人员列表为空时从全部人员中选择。
    /// </summary>
    public class BindingIDViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// 页序号0卡号、1IC卡、2指纹对应的标识类型
        /// </summary>
        private static readonly IDType[] pageTypes = { IDType.Card, IDType.ICCard, IDType.Finger };
        private EmployeeManagement doEmployee = new EmployeeManagement();
        private DelegateCommand _saveCommand;

        public BindingIDViewModel(List<Employee> empList, int CurrentItem, bool comboReader)
            : base(WindowNames.BindingID)
        {
            if (empList.Count == 0)
                doEmployee.getAllEmployee(empList);
            EmployeeList = empList;
            if (empList.Count == 1)
                SelectedEmployee = empList[0];
            this.CurrentItem = CurrentItem;
        }

        public List<Employee> EmployeeList { get; private set; }
        public Employee SelectedEmployee { get; set; }
        public int CurrentItem { get; set; }
        public string IDNumber { get; set; }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null) _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        private void doSave()
        {
            long id;
            if (SelectedEmployee == null)
            {
                UserMessageBox.Info("请选择人员", "系统信息");
                return;
            }
            if (!long.TryParse(IDNumber, out id))
            {
                UserMessageBox.Error("编号只能是数字", "错误");
                return;
            }
            IDType type = pageTypes[CurrentItem];
            if (SelectedEmployee.bindID(type, id))
            {
                MakeChange = true;
                UserMessageBox.Info("操作成功", "系统信息");
                Close();
            }
            else
                UserMessageBox.Error("操作失败", "错误");
        }
    }
}
