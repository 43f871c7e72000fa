/*
 * Backs a child window that edits one privilege group: which employees belong to it (at most
 * five), its time group and its five tunnel flags. The constructor fills EmployeeList from the
 * given employees, and doLoading then moves the group's current members into SelectedList and
 * loads the time groups. Add and remove commands move employees between the two lists and update
 * the group's ID set at the same time. Save writes the group back and closes the window only on
 * success. Conflicts between a member's first privilege on the controller and the group's settings
 * are checked both when adding and through the tunnel command's can-execute check.
 */
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using TorriMex.Module.Message;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    public class PrivilegeGroupEditViewModel : TorriMex.Common.ChildWindowViewModelBase
    {
        private PrivilegeGroupManagement doGroup = new PrivilegeGroupManagement();
        /// <summary>
        /// Fills TimeList during doLoading.
        /// </summary>
        private TimeGroupManagement doTime=new TimeGroupManagement();

        private PrivilegeGroup _currentGroup;
        private DelegateCommand _saveCommand;
        private DelegateCommand<Employee> _removeEmployee;
        private DelegateCommand<Employee> _addEmployee;
        private DelegateCommand _checkTunnelCommand;

        /// <summary>
        /// The group's ID type is used only to set each employee's currentInfo, and group members
        /// are not yet separated out; that happens in doLoading.
        /// </summary>
        public PrivilegeGroupEditViewModel(PrivilegeGroup currentGroup, List<Employee> emplist)
            : base(WindowNames.PrivilegeGroupEdit)
        {
            CurrentGroup = currentGroup;
            
            TimeList = new ObservableCollection<TimeGroup>();
            EmployeeList = new ObservableCollection<Employee>();
            SelectedList = new ObservableCollection<Employee>();

            foreach (var o in emplist)
            {
                // Each employee's currentInfo is set to the group's own ID type. Employees whose
                // currentInfo stays null are never matched to group IDs and cannot be added or
                // removed.
                o.setCurrentInfo(currentGroup.idType);
                EmployeeList.Add(o);
            }
        }

        public ObservableCollection<Employee> EmployeeList { get; private set; }

        public ObservableCollection<Employee> SelectedList { get; private set; }

       

        public PrivilegeGroup CurrentGroup
        {
            get { return _currentGroup; }
            set
            {
                _currentGroup = value; 
                RaisePropertyChanged("CurrentGroup");
            }
        }

        /// <summary>
        /// Order matters: TimeList must be filled before initSelectTimeGroup searches it, and
        /// members must be in SelectedList before removeSelectedGroup prunes EmployeeList.
        /// </summary>
        protected override void doLoading()
        {
            doTime.GetAllGroup(TimeList);
            // The blank entry at index 0 stands for "no time group"; the SelectedTimeGroup setter
            // turns an entry with sid 0 into a null timeGroup.
            TimeList.Insert(0, new TimeGroup());
            RaisePropertyChanged("TimeList");

            // Each group ID matches at most one employee, the first whose currentInfo.ID is equal,
            // thanks to the break. IDs with no matching employee are skipped without any message.
            foreach (var id in CurrentGroup.IDS)
            {
                foreach (var e in EmployeeList)
                {
                    if (e.currentInfo!=null && e.currentInfo.ID == id)
                    {
                        // Loads the member's privileges on this controller so that checkTunnel can
                        // inspect PrivilegeList[0] later.
                        e.currentInfo.getPrivilegeOnController(CurrentControll.sid);

                        AddEmployeeToGroup(e);
                        break;
                    }
                }
                
            }

            // Leaves each member only in SelectedList, so the same person never appears in both
            // lists.
            if (SelectedList.Count > 0) removeSelectedGroup();

            initSelectTimeGroup();

        }

        /// <summary>
        /// Matches on sid, so the selection becomes the instance held in TimeList, and the setter
        /// then stores that instance in CurrentGroup.timeGroup. With no time group set, nothing is
        /// selected here.
        /// </summary>
        private void initSelectTimeGroup()
        {
            if (CurrentGroup.timeGroup != null)
            {
                foreach (var t in TimeList)
                {
                    if (t.sid == CurrentGroup.timeGroup.sid)
                    {
                        SelectedTimeGroup = t;
                        break;
                    }
                }
            }


        }

        public AccessDeviceInAccessSystem CurrentControll
        {
            get { return CurrentGroup.controller; }
        }

        /// <summary>
        /// True only when a controller exists and at least one of its five doors has a type other
        /// than NoExist. A controller whose five doors are all NoExist shows the info view instead.
        /// </summary>
        public bool BShowControllerPanel
        {
            get
            {
                if (CurrentControll == null) return false;
                else
                {
                    if (CurrentControll.door1.doorType == DoorType.NoExist
                        && CurrentControll.door2.doorType == DoorType.NoExist
                        && CurrentControll.door3.doorType == DoorType.NoExist
                        && CurrentControll.door4.doorType == DoorType.NoExist
                        && CurrentControll.door5.doorType == DoorType.NoExist)
                        return false;
                    else return true;
                }
            }
        }

        public bool bShowInfo
        {
            get
            {
                return !BShowControllerPanel;
            }
        }
   
        

        public ObservableCollection<TimeGroup> TimeList
        {
            get;
            private set;
        }

        /// <summary>
        /// 时间段组
        /// </summary>
        public TimeGroup SelectedTimeGroup
        {
            // Never returns null: with no time group, a fresh TimeGroup is returned.
            get
            {
                if (CurrentGroup.timeGroup == null) return new TimeGroup();
                else return CurrentGroup.timeGroup;
            }
            set
            {
                // value must be non-null, because sid is read before anything else.
                if (value.sid==0) CurrentGroup.timeGroup = null;
                else
                {
                    
                    CurrentGroup.timeGroup = value;
                }
                RaisePropertyChanged("SelectedTimeGroup");

            }
        }

        /// <summary>
        /// 通道1
        /// </summary>
        public bool Tunnel1
        {
            get { return CurrentGroup.tunnel1; }
            set { CurrentGroup.tunnel1 = value; RaisePropertyChanged("Tunnel1"); }
        }

        /// <summary>
        /// 通道2
        /// </summary>
        public bool Tunnel2
        {
            get { return CurrentGroup.tunnel2; }
            set { CurrentGroup.tunnel2 = value; RaisePropertyChanged("Tunnel2"); }
        }

        /// <summary>
        /// 通道3
        /// </summary>
        public bool Tunnel3
        {
            get { return CurrentGroup.tunnel3; }
            set { CurrentGroup.tunnel3 = value; RaisePropertyChanged("Tunnel3"); }
        }

        /// <summary>
        /// 通道4
        /// </summary>
        public bool Tunnel4
        {
            get { return CurrentGroup.tunnel4; }
            set { CurrentGroup.tunnel4 = value; RaisePropertyChanged("Tunnel4"); }
        }

        /// <summary>
        /// 通道5
        /// </summary>
        public bool Tunnel5
        {
            get { return CurrentGroup.tunnel5; }
            set { CurrentGroup.tunnel5 = value; RaisePropertyChanged("Tunnel5"); }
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
        /// On failure the window stays open with the edits kept. On success MakeChange is set
        /// before Close. A null group does nothing.
        /// </summary>
        private void doSave()
        {
            if (CurrentGroup != null)
            {
                if (!CurrentGroup.update())
                {
                    UserMessageBox.Info("保存出错", "系统信息");
                }
                else
                {
                    MakeChange = true;
                    Close();
                }                
            }
        }


        /// <summary>
        /// Returns true only when the employee was newly added. doAddEmployee relies on this so it
        /// never adds an ID to the group twice.
        /// </summary>
        private bool AddEmployeeToGroup(Employee curentEmployee)
        {
            bool bReturn = false;
            if (!SelectedList.Contains(curentEmployee))
            {
                SelectedList.Add(curentEmployee);
                bReturn = true;
            }
            return bReturn;
        }

        private void removeSelectedGroup()
        {
            // Removes from EmployeeList while iterating SelectedList, which is a different
            // collection.
            foreach (var s in SelectedList)
            {
                if (EmployeeList.Contains(s)) EmployeeList.Remove(s);
            }

        }

        public DelegateCommand<Employee> RemoveEmployeeCommand
        {
            get
            {
                if (_removeEmployee == null)
                {
                    _removeEmployee = new DelegateCommand<Employee>(doRemoveEmployee);
                }
                return _removeEmployee;
            }
        }

        /// <summary>
        /// A null selection shows a prompt. An employee with null currentInfo is ignored. Otherwise
        /// the employee goes back to EmployeeList and their ID is removed from the group.
        /// </summary>
        private void doRemoveEmployee(Employee currentEmployee)
        {
            if (currentEmployee == null)
            {
                UserMessageBox.Info("请选择一个人员", "系统信息");
                return;
            }
            var info = currentEmployee.currentInfo;
            if (info != null)
            {
                if (!EmployeeList.Contains(currentEmployee)) EmployeeList.Add(currentEmployee);
                if (SelectedList.Contains(currentEmployee)) SelectedList.Remove(currentEmployee);

                CurrentGroup.deleteIDFromGroup(info.ID);
            }
        }

        public DelegateCommand<Employee> AddEmployeeCommand
        {
            get
            {
                if (_addEmployee == null)
                {
                    _addEmployee = new DelegateCommand<Employee>(doAddEmployee);
                }
                return _addEmployee;
            }
        }

        private void doAddEmployee(Employee currentEmployee)
        {
            // The size limit is checked before the null check, so with five members already
            // selected any add is refused. The sixth attempt fails even if the employee is already
            // in the group.
            if (SelectedList.Count >= 5)
            {
                UserMessageBox.Info("每个组合只允许5个人员", "系统信息");
                return;
            }

            if (currentEmployee == null)
            {
                UserMessageBox.Info("请在人员列表中选择一个人员", "系统信息");
                return;
            }

            var info = currentEmployee.currentInfo;
            if (info != null)
            {
                // Privileges are reloaded for this controller on every add, so the conflict check
                // uses current data.
                info.getPrivilegeOnController(CurrentControll.sid);
                

                // Only the first privilege in PrivilegeList is tested for a conflict with the
                // group. An employee with no privileges on the controller is refused.
                if (info.PrivilegeList.Count > 0)
                {
                    if (CurrentGroup.aceessPrivilegeConflict(info.PrivilegeList[0]))
                    {
                        UserMessageBox.Info("该人员通行权限与组合权限冲突", "系统信息");
                        return;
                    }

                    if (AddEmployeeToGroup(currentEmployee))
                    {
                        CurrentGroup.addIDToGroup(info.ID, info.idtype);

                        // Removes the newly added member from EmployeeList so they appear only in
                        // SelectedList.
                        removeSelectedGroup();
                    }
                    
                }
                else
                {
                    UserMessageBox.Info("该人员在本控制器上没有通行权限", "系统信息");
                    return;
                }
            }

        }

        public DelegateCommand CheckTunnelCommand
        {
            get
            {
                if (_checkTunnelCommand == null)
                {
                    // checkTunnel serves as the can-execute check, so the command becomes
                    // unavailable while any member conflicts.
                    _checkTunnelCommand = new DelegateCommand(changePrivilege, checkTunnel);
                }
                return _checkTunnelCommand;
            }
        }

        /// <summary>
        /// An empty SelectedList yields true. The loop stops at the first member that conflicts or
        /// whose currentInfo is null or has no privileges, shows one message and returns false. The
        /// message box can appear whenever the can-execute state is evaluated.
        /// </summary>
        private bool checkTunnel()
        {
            bool bReturn = true;

            foreach (var e in SelectedList)
            {
                var info = e.currentInfo;
                if (info != null && info.PrivilegeList.Count>0)
                {
                    if (CurrentGroup.aceessPrivilegeConflict(info.PrivilegeList[0]))
                    {
                        UserMessageBox.Info(string.Format("组合权限与{0}的通行权限冲突", e.name), "系统信息");
                        bReturn = false;
                        break;
                    }
                }
                else
                {
                    UserMessageBox.Info("人员权限错误", "系统信息");
                    bReturn = false;
                    break;
                }
            }

            return bReturn;
        }

        private void changePrivilege()
        {
        }
    }
}
