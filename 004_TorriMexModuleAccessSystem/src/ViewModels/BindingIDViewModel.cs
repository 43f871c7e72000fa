/*
 * Dialog model that binds a number to an employee as a card, IC card or fingerprint identifier,
 * with the kind chosen by the selected tab index. Card kinds are bound at once through
 * Employee.bindID. The fingerprint kind first records a template on the configured reader on a
 * pool thread, stores it, and then binds. Status text goes to Info, which raises change
 * notification, and MakeChange is set on success.
 */
using DalsaVo;
using Sysania.Device;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Threading;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 给人员绑定卡号、IC卡号或指纹编号（指纹先用配置的指纹仪采集并保存）；人员列表为空时从全部人员中选择。
    /// </summary>
    public class BindingIDViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// 页序号0卡号、1IC卡、2指纹对应的标识类型
        /// </summary>
        private static readonly IDType[] pageTypes = { IDType.Card, IDType.ICCard, IDType.Finger };
        private EmployeeManagement doEmployee = new EmployeeManagement();
        private DelegateCommand _saveCommand;
        private string _info;

        public BindingIDViewModel(List<Employee> empList, int CurrentItem, bool comboReader)
            : base(WindowNames.BindingID)
        {
            // When the caller passes no employees, the same list object goes to getAllEmployee
            // before it becomes EmployeeList.
            if (empList.Count == 0)
                doEmployee.getAllEmployee(empList);
            EmployeeList = empList;
            if (empList.Count == 1)
                SelectedEmployee = empList[0];
            this.CurrentItem = CurrentItem;
            FingerList = EnumToString.GetEnumList<FingerAssign>();
            SelectedFinger = FingerAssign.RThumb1;
        }

        public List<Employee> EmployeeList { get; private set; }
        public Employee SelectedEmployee { get; set; }
        public int CurrentItem { get; set; }
        public string IDNumber { get; set; }
        public List<EnumerationMember> FingerList { get; private set; }
        public FingerAssign SelectedFinger { get; set; }

        /// <summary>
        /// 指纹采集的提示和结果
        /// </summary>
        public string Info
        {
            get { return _info; }
            set
            {
                _info = value;
                RaisePropertyChanged("Info");
            }
        }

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
            // The number must parse as a long; for example, "00123" gives 123 and "12a" is
            // refused.
            if (!long.TryParse(IDNumber, out id))
            {
                UserMessageBox.Error("编号只能是数字", "错误");
                return;
            }
            // Any CurrentItem outside 0 to 2 throws IndexOutOfRangeException here.
            IDType type = pageTypes[CurrentItem];
            if (type == IDType.Finger)
            {
                // The fingerprint path returns at once; success or failure arrives later through
                // Info, and the dialog stays open.
                collectFinger(id);
                return;
            }
            if (SelectedEmployee.bindID(type, id))
            {
                MakeChange = true;
                UserMessageBox.Info("操作成功", "系统信息");
                Close();
            }
            else
                UserMessageBox.Error("操作失败", "错误");
        }

        /// <summary>
        /// 同RecordFingerViewMode：在配置的指纹仪上采集所选手指，模板存入该人员的指纹数据后绑定指纹编号。
        /// </summary>
        private void collectFinger(long id)
        {
            // The reader, employee and finger are captured on the calling thread before queuing,
            // so a later change of selection does not affect the capture in progress.
            var device = DeviceConfig.Instance.device;
            var employee = SelectedEmployee;
            var finger = new Finger(SelectedFinger);
            // Reader progress messages go to Info from whatever thread the reader calls back on.
            device.callback = s => Info = s;
            ThreadPool.QueueUserWorkItem(s =>
            {
                string result = device.recordFinger(employee.sid);
                // An empty string from recordFinger means success; any other text is the error to
                // show.
                if (result == "")
                {
                    finger.data = device.getFingerData(employee.sid);
                    // The template is saved before binding; && skips the binding when saving
                    // fails, and both failures show the same message.
                    if (finger.AddFingerDataToSystem(employee, device.fingerDataType) && employee.bindID(IDType.Finger, id))
                        MakeChange = true;
                    else
                        result = "保存失败！";
                }
                // Info and MakeChange are set from the pool thread, not the UI thread.
                Info = result == "" ? string.Format("{0} 指纹采集成功", employee.name) : result;
            });
        }
    }
}
