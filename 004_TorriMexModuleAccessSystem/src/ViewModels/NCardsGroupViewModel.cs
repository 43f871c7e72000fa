/*
 * Edits the N+1 combination of one access controller. Choosing a controller loads its NCardInfo
 * and splits the employees, which are loaded once at construction, into those in the combination
 * and the rest. The add and remove commands move an employee between the two observable lists and
 * change the combination's groupList in memory. Nothing is stored until the save command sends the
 * whole NCardInfo to NCardManagement.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// N+1组合开门：所选控制器的主卡人员和组合人员。
    /// </summary>
    public class NCardsGroupViewModel : ChildWindowViewModelBase
    {
        private NCardManagement doNCard = new NCardManagement();
        private DeviceManagement doDevice = new DeviceManagement();
        private List<Employee> allEmployee = new List<Employee>();
        private Device _selectedController;
        private DelegateCommand<Employee> _addEmployee;
        private DelegateCommand<Employee> _removeEmployee;
        private DelegateCommand _saveCommand;

        public NCardsGroupViewModel()
            : base(WindowNames.ComboNCardGroup)
        {
            ControllerList = doDevice.getAllDevice().FindAll(d => d.deviceType == DeviceType.AccessController);
            new EmployeeManagement().getAllEmployee(allEmployee);
            EmployeeList = new ObservableCollection<Employee>();
            SelectedList = new ObservableCollection<Employee>();
        }

        public List<Device> ControllerList { get; private set; }
        public ObservableCollection<Employee> EmployeeList { get; private set; }
        public ObservableCollection<Employee> SelectedList { get; private set; }
        public NCardInfo CurrentNCard { get; private set; }

        public Device SelectedController
        {
            get { return _selectedController; }
            set
            {
                _selectedController = value;
                // Changing controller replaces CurrentNCard, so unsaved edits to the previous
                // combination are not stored. A null controller, or one with no combination,
                // leaves both lists empty.
                CurrentNCard = value == null ? null : doNCard.getNCardByDevice(value.sid);
                EmployeeList.Clear();
                SelectedList.Clear();
                if (CurrentNCard != null)
                {
                    // SelectedList gets groupList's own entries. EmployeeList gets the remaining
                    // employees from allEmployee, matched by sid rather than by reference.
                    foreach (var e in CurrentNCard.groupList)
                        SelectedList.Add(e);
                    foreach (var e in allEmployee)
                    {
                        if (!CurrentNCard.groupList.Exists(g => g.sid == e.sid))
                            EmployeeList.Add(e);
                    }
                }
                // Both notifications fire after the lists are rebuilt, so the view sees the new
                // combination with its lists already filled.
                RaisePropertyChanged("SelectedController");
                RaisePropertyChanged("CurrentNCard");
            }
        }

        public DelegateCommand<Employee> AddEmployeeCommand
        {
            get
            {
                if (_addEmployee == null) _addEmployee = new DelegateCommand<Employee>(doAddEmployee);
                return _addEmployee;
            }
        }

        private void doAddEmployee(Employee emp)
        {
            if (CurrentNCard == null || emp == null)
                return;
            // A group holds at most 15 members: with 15 already in it, the add is refused and
            // nothing moves.
            if (CurrentNCard.groupList.Count >= 15)
            {
                UserMessageBox.Info("每个组合只允许15个人员", "系统信息");
                return;
            }
            CurrentNCard.groupList.Add(emp);
            EmployeeList.Remove(emp);
            SelectedList.Add(emp);
        }

        public DelegateCommand<Employee> RemoveEmployeeCommand
        {
            get
            {
                if (_removeEmployee == null) _removeEmployee = new DelegateCommand<Employee>(doRemoveEmployee);
                return _removeEmployee;
            }
        }

        /// <summary>
        /// List.Remove uses Employee's Equals, so removal relies on emp being the entry groupList
        /// holds, as SelectedList entries are. The employee goes to the end of EmployeeList, not
        /// back to its former place.
        /// </summary>
        private void doRemoveEmployee(Employee emp)
        {
            if (CurrentNCard == null || emp == null)
                return;
            CurrentNCard.groupList.Remove(emp);
            SelectedList.Remove(emp);
            EmployeeList.Add(emp);
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null) _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        /// <summary>
        /// Saving keeps the dialog open and does not set MakeChange; it only reports the result.
        /// </summary>
        private void doSave()
        {
            if (CurrentNCard == null)
            {
                UserMessageBox.Info("该控制器没有N+1组合", "系统信息");
                return;
            }
            if (doNCard.update(CurrentNCard))
                UserMessageBox.Info("操作成功", "系统信息");
            else
                UserMessageBox.Error("操作失败", "错误");
        }
    }
}
