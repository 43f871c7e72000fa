/*
 * Edits one access privilege of a person's current ID and, for a new privilege, offers the
 * controllers it may be placed on. The constructor copies the employee's name and current ID,
 * keeps the PrivilegeInfo it is given, and treats it as new when its controller is null.
 * ExpirationDate and TimeGroupSid read and write that same PrivilegeInfo, turning its sentinel
 * values into something the view can show. The save command stores it against the current ID and
 * closes the dialog only when the store succeeds.
 */
using DalsaVo;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 编辑人员当前标识在一台控制器上的通行权限；新权限先选控制器。
    /// </summary>
    public class ComboPrivilegeEditViewModel : ChildWindowViewModelBase
    {
        private DeviceManagement doDevice = new DeviceManagement();
        private TimeGroupManagement doTime = new TimeGroupManagement();
        private DelegateCommand _saveCommand;

        /// <summary>
        /// Both arguments are dereferenced at once, so neither may be null. currentInfo may be
        /// null; then no controllers are offered and saving is refused.
        /// </summary>
        public ComboPrivilegeEditViewModel(Employee currentEmployee, PrivilegeInfo currentPrivilege)
            : base(WindowNames.ComboPrivilegeEdit)
        {
            CurrentEmployee = currentEmployee.name;
            CurrentID = currentEmployee.currentInfo;
            Privilege = currentPrivilege;
            BNew = currentPrivilege.controller == null;
            VerifyTypeList = EnumToString.GetEnumList<VerifyType>();
            // AND is an alias of Both, so Enum.GetValues gives 三合一 twice; each value is listed once.
            ComboTypeList = EnumToString.GetEnumList<ComboType>().GroupBy(m => m.Value).Select(g => g.First()).ToList();

            TimeList = new ObservableCollection<TimeGroup>();
            doTime.GetAllGroup(TimeList);
            // The blank group heads the list above the stored groups, and TimeGroupSid maps the
            // value 0 to no time group.
            TimeList.Insert(0, new TimeGroup());

            // 新权限只能加在在线且尚无该标识权限的控制器上
            ControllerList = new List<AccessDeviceInAccessSystem>();
            if (BNew && CurrentID != null)
            {
                // Loads the ID's PrivilegeList, which the filter below reads. Example: with
                // controllers 1, 2 and 3, a privilege already on 2, and no system controller
                // returned for 3, only controller 1 is listed.
                CurrentID.getPrivilegeList();
                foreach (Device dev in doDevice.getAllDevice())
                {
                    if (dev.deviceType == DeviceType.AccessController && !CurrentID.PrivilegeList.Exists(p => p.controller != null && p.controller.sid == dev.sid))
                    {
                        AccessDeviceInAccessSystem controller = doDevice.getAccessSsystemController(CurrentID.idtype, dev.sid);
                        if (controller != null)
                            ControllerList.Add(controller);
                    }
                }
            }
        }

        public string CurrentEmployee { get; private set; }
        public IDInfo CurrentID { get; private set; }
        public PrivilegeInfo Privilege { get; private set; }
        public bool BNew { get; private set; }
        public List<AccessDeviceInAccessSystem> ControllerList { get; private set; }
        public AccessDeviceInAccessSystem SelectedController { get; set; }
        public ObservableCollection<TimeGroup> TimeList { get; private set; }
        public List<EnumerationMember> VerifyTypeList { get; private set; }
        public List<EnumerationMember> ComboTypeList { get; private set; }

        /// <summary>
        /// 为空表示永久有效
        /// </summary>
        public DateTime? ExpirationDate
        {
            // DateTime.MinValue in the privilege stands for no expiry, so it shows as null, and
            // setting null writes MinValue back.
            get { return Privilege.expirationDate == DateTime.MinValue ? (DateTime?)null : Privilege.expirationDate; }
            set
            {
                Privilege.expirationDate = value ?? DateTime.MinValue;
                RaisePropertyChanged("ExpirationDate");
            }
        }

        /// <summary>
        /// 0表示不限时段
        /// </summary>
        public int TimeGroupSid
        {
            get { return Privilege.timeGroup == null ? 0 : Privilege.timeGroup.sid; }
            set
            {
                // First throws when no group has the sid, so any nonzero value must be the sid of
                // an entry in TimeList.
                Privilege.timeGroup = value == 0 ? null : TimeList.First(t => t.sid == value);
                RaisePropertyChanged("TimeGroupSid");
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

        /// <summary>
        /// The checks run in order: an ID must exist, and a new privilege takes the chosen
        /// controller before it is saved, while an edited one keeps its own controller. If the save
        /// fails, the dialog stays open and MakeChange is not set.
        /// </summary>
        private void doSave()
        {
            if (CurrentID == null)
            {
                UserMessageBox.Info("该人员尚未绑定标识", "系统信息");
                return;
            }
            if (BNew)
            {
                if (SelectedController == null)
                {
                    UserMessageBox.Info("请选择控制器", "系统信息");
                    return;
                }
                Privilege.controller = SelectedController;
            }
            if (Privilege.save(CurrentID))
            {
                MakeChange = true;
                Close();
            }
            else
                UserMessageBox.Error("保存出错", "错误");
        }
    }
}
