/*
 * Backs a child-window form for creating or editing one Employee: each bound property reads and
 * writes a field on the wrapped Employee and raises a change notification. The constructor decides
 * between add and edit mode, registers per-field validators, and loads a persisted company list,
 * adding the current company if it is new. The save command validates, checks the employee ID for
 * duplicates when adding, and then adds or updates through the management object. It sets
 * MakeChange and closes only when that call reports success. The photo command opens a dialog and
 * copies back any image it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TorriMex.Basic;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Module.NewAccessSystem;
using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using TorriMex.Common;
using TorriMex.ServiceOperation.AccessSystem;
using DalsaVo;
using DalsaVo.Serializ;
using TorriMex.Basic;
using TorriMex.Module.Message;
using Sysania.Device;
using TorriMex.ServiceOperation;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    public class EmployeeEditViewModel : ChildWindowViewModelBase
    {
        #region =============== Public Fields ==============
        public List<string> CompanyList { get; private set; }

        /// <summary>
        /// Only a new employee's ID can be edited; an existing employee keeps the ID they were
        /// loaded with.
        /// </summary>
        public bool EmployeeIDIsReadOnly
        {
            get
            {
                return !bAddNew;
            }
        }
        /// <summary>
        /// currentEmployeeId is assigned only in addNewPerson, so in edit mode it stays 0 and this
        /// is false; a negative value from getMaxWorkNum makes it true.
        /// </summary>
        public bool bFullEmployee
        {
            get { return currentEmployeeId < 0 ? true : false; }
        }

        public string Name
        {
            get { return CurrentPerson.name; }
            set
            {
                CurrentPerson.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public int EmployeeID
        {
            get { return CurrentPerson.employeeID; }
            set
            {
                CurrentPerson.employeeID = value;
                this.RaisePropertyChanged("EmployeeID");
            }
        }

        public bool Gender
        {
            get { return CurrentPerson.gender; }
            set
            {
                CurrentPerson.gender = value;
                this.RaisePropertyChanged("Gender");
                // Female is derived from Gender, so both notifications are raised to refresh
                // controls bound to either property.
                this.RaisePropertyChanged("Female");
            }
        }

        public bool Female
        {
            get { return !Gender; }
            // Routes through Gender so the stored value and both notifications stay in one place.
            set { Gender = !value; }
        }

        public DateTime Birthday
        {
            get { return CurrentPerson.birthday; }
            set
            {
                CurrentPerson.birthday = value;
                this.RaisePropertyChanged("Birthday");
            }
        }

        public Byte[] Image
        {
            get { return CurrentPerson.image; }
            set
            {
                CurrentPerson.image = value;
                this.RaisePropertyChanged("Image");
            }
        }

        public string Region
        {
            get { return CurrentPerson.region; }
            set
            {
                CurrentPerson.region = value;
                this.RaisePropertyChanged("Region");
            }
        }

        public string Company
        {
            get { return CurrentPerson.company; }
            set
            {
                CurrentPerson.company = value;
                this.RaisePropertyChanged("Company");
            }
        }

        public string Department
        {
            get { return CurrentPerson.department; }
            set
            {
                CurrentPerson.department = value;
                this.RaisePropertyChanged("Department");
            }
        }

        public string Position
        {
            get { return CurrentPerson.position; }
            set
            {
                CurrentPerson.position = value;
                this.RaisePropertyChanged("Position");
            }
        }

        public string Address
        {
            get { return CurrentPerson.address; }
            set
            {
                CurrentPerson.address = value;
                this.RaisePropertyChanged("Address");
            }
        }

        public string PersonID
        {
            get { return CurrentPerson.personID; }
            set
            {
                CurrentPerson.personID = value;
                this.RaisePropertyChanged("PersonID");
            }
        }

        public string Cellphone
        {
            get { return CurrentPerson.cellphone; }
            set
            {
                CurrentPerson.cellphone = value;
                this.RaisePropertyChanged("Cellphone");
            }
        }

        public string Telephone
        {
            get { return CurrentPerson.phone; }
            set
            {
                CurrentPerson.phone = value;
                this.RaisePropertyChanged("Telephone");
            }
        }
        #endregion
        #region ======== Constructor ========
        /// <summary>
        /// An employeeID of 0 marks a new record and switches the view model into add mode before
        /// validators are registered.
        /// </summary>
        public EmployeeEditViewModel(Employee person)
            : base(WindowNames.EmplyoeeEdit)
        {
            CurrentPerson = person;
            if (CurrentPerson.employeeID == 0)
            {
                addNewPerson();
            }
            // Each key is the name of the property it validates, pairing the bound property with a
            // check method on the same Employee instance.
            checkList.Add("Name", CurrentPerson.checkName);
            checkList.Add("Region", CurrentPerson.checkRegion);
            checkList.Add("Company", CurrentPerson.checkCompany);
            checkList.Add("Department", CurrentPerson.checkDepartment);
            checkList.Add("Position", CurrentPerson.checkPosition);
            checkList.Add("Address", CurrentPerson.checkAddress);
            checkList.Add("PersonID", CurrentPerson.checkPersonId);
            checkList.Add("Telephone", CurrentPerson.checkTelePhone);
            checkList.Add("Cellphone", CurrentPerson.checkCellPhone);
            // The list must be loaded first, because updateCompnayList reads CompanyList and its
            // save needs the file path that loadCompanyList sets.
            loadCompanyList();
            updateCompnayList();
        }

        private void loadCompanyList()
        {
            compnayFile = Path.Combine(ApplicationFilePath.configPath, "clist.li");
            if (File.Exists(compnayFile))
            {
                CompanyList = sz.DeSerialize<List<string>>(compnayFile);
            }
            // Covers both a missing file and a deserializer that returns null, so later code can
            // use CompanyList without null checks.
            if (CompanyList == null)
            {
                CompanyList = new List<string>();
            }
        }

        private void updateCompnayList()
        {
            // Blank or already-listed companies are skipped, so the file is rewritten only when a
            // new name appears.
            if (!String.IsNullOrWhiteSpace(CurrentPerson.company) && !CompanyList.Contains(CurrentPerson.company))
            {
                CompanyList.Add(CurrentPerson.company);
                saveCompnayList();
            }
        }

        private void saveCompnayList()
        {
            sz.Serialize(compnayFile, CompanyList);
        }
        #endregion
        #region ============== Fields ==============
        /// <summary>
        /// Set by loadCompanyList and reused by saveCompnayList, so saving before loading would
        /// have no path.
        /// </summary>
        string compnayFile;
        SerializObject sz = new SerializObject();
        EmployeeManagement doEmployee = new EmployeeManagement();
        bool bAddNew;
        int currentEmployeeId;
        #endregion

        #region ============= Property ==============
        private Employee CurrentPerson;
        #endregion





        private void addNewPerson()
        {
            // Default birthday for a new record is 30 years before the current moment.
            CurrentPerson.birthday = DateTime.Now.AddYears(-30);
            bAddNew = true;
            currentEmployeeId = doEmployee.getMaxWorkNum();
            // When the limit is reached, the ID is left at 0 and the form stays open in a state
            // where save only reports the limit and closes.
            if (bFullEmployee)
                UserMessageBox.Info("员工人数已经达到最大上限" + EnvironmentInfo.MaxAccessUser, "系统信息");
            else
                CurrentPerson.employeeID = currentEmployeeId;

        }


        #region =============== SaveCommand ==============

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(doSave);
                }
                return _saveCommand;
            }
        }

        /// <summary>
        /// Validation errors block saving entirely, and the employee-limit check comes before any
        /// database work.
        /// </summary>
        private void doSave()
        {
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");

            }
            else if (!bFullEmployee)
            {
                bool bSuccess = false;
                // The company list is persisted here, before the add or update result is known, so
                // a new company stays in the list even when the save fails.
                updateCompnayList();
                if (bAddNew)
                {
                    // The ID field is editable in add mode, so an ID typed by the user may already
                    // belong to someone; the window stays open so it can be changed.
                    if (doEmployee.getEmployeeByEmployeeId(CurrentPerson.employeeID) != null)
                    {
                        UserMessageBox.Error("工号已被占用", "错误");
                        return;
                    }
                    bSuccess = doEmployee.addNewEmployee(CurrentPerson);
                }
                else
                {
                    // In edit mode the Employee updates itself rather than going through the
                    // management object.
                    bSuccess = CurrentPerson.updateEmployee();
                }
                if (bSuccess)
                {
                    // MakeChange is set only on success, so the code that opened the window can
                    // tell whether anything was stored.
                    MakeChange = true;
                    UserMessageBox.Info("操作成功", "系统信息");
                    Close();
                }
                else
                    UserMessageBox.Error("操作失败", "错误");
            }
            else
            {
                // Reached only in add mode when the limit was hit, since bFullEmployee is false in
                // edit mode.
                UserMessageBox.Info("员工人数已经达到最大上限" + EnvironmentInfo.MaxAccessUser, "系统信息");
                Close();
            }

        }
        #endregion

        #region =============== ChangePhotoCommand ============
        private DelegateCommand _changePhotoCommand;
        public DelegateCommand ChangePhotoCommand
        {
            get
            {
                if (_changePhotoCommand == null)
                {
                    _changePhotoCommand = new DelegateCommand(doChangePhoto);
                }
                return _changePhotoCommand;
            }
        }

        private void doChangePhoto()
        {
            // doShowDialog returns the dialog's view model after it closes, and ImageData is read
            // from it.
            ChangePhotoViewModel vm = doShowDialog<ChangePhotoViewModel>();
            // A null ImageData, for example when no photo was chosen, leaves the current image
            // unchanged.
            if (vm.ImageData != null)
                Image = vm.ImageData;
        }
        #endregion
    }
}
