/*
 * Drives the user list window: it sets up a paged, read-only grid of users, refills it from
 * UserManagement, and turns the base class's add, edit and delete hooks and four row commands into
 * dialogs and service calls. Each row action reads the selected row through CurrentUser and does
 * nothing when no row is selected. Dialogs open through doShowDialog, which passes the selected
 * user as a named constructor parameter. The add and edit dialogs report back through MakeChange,
 * and that becomes the hook's return value.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common.CustomControl;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;
using Unity.Resolution;
using System;
using Sysania.Device;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;

namespace TorriMex.Module.User.ViewModels
{
    public class UserManagementrViewModel : DataGridWindowViewModelBase
    {
        public string Password;
        public Type UserType
        {
            get
            {
                return typeof(UserPrivilege);
            }
        }
        public override string DataGridTittle
        {
            get
            {
                return "用户列表";
            }
        }
        private Common.NetWorkData doNetData = new Common.NetWorkData();
        private UserManagement doUser = UserManagement.Instance;
        private string _username = "";
        public UserManagementrViewModel() : base(WindowNames.UserManagement) { }

        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                RaisePropertyChanged("Username");
            }
        }

        private DelegateCommand _relatedEquipmentCommand;

        public DelegateCommand RelatedEquipmentCommand
        {
            get
            {
                if (_relatedEquipmentCommand == null) _relatedEquipmentCommand = new DelegateCommand(doRelatedEquipment);
                return _relatedEquipmentCommand;
            }
        }

        private void doRelatedEquipment()
        {
            if (CurrentUser != null) {
                // The override names user and mutilSelect must match the constructor parameter
                // names of UserRelatedEquipmentViewModel, or resolution will not supply them.
                doShowDialog<UserRelatedEquipmentViewModel>(new ParameterOverride("user", CurrentUser), new ParameterOverride("mutilSelect", true));
            }
        }

        private DelegateCommand _dltUserFingerCommand;

        public DelegateCommand DltUserFingerCommand
        {
            get
            {
                if (_dltUserFingerCommand == null) _dltUserFingerCommand = new DelegateCommand(doDltUserFingerCommand);
                return _dltUserFingerCommand;
            }
        }

        private void doDltUserFingerCommand()
        {
            if (CurrentUser != null)
            {
                if (UserMessageBox.Confirm("是否删除该用户指纹？", "系统信息"))
                {
                    // The boolean result of the service call alone picks the success or failure
                    // message, and the grid is not refreshed afterwards.
                    if (doUser.dltUserFinger((int)CurrentUser.sid))
                    {
                        UserMessageBox.Info(string.Format("用户 {0} 指纹已删除！", CurrentUser.username), "系统信息");
                    }
                    else
                    {
                        UserMessageBox.Waiting(string.Format("用户 {0} 指纹删除失败！", CurrentUser.username), "系统信息");  
                    }
                }
            }

        }

        private DelegateCommand _RecordFingerCommand;
        
        public DelegateCommand RecordFingerCommand
        {
            get
            {
                if (_RecordFingerCommand == null) _RecordFingerCommand = new DelegateCommand(doRecord);
                return _RecordFingerCommand;
            }
        }

        private void doRecord()
        {
            if (CurrentUser != null)
            {
                // The fingerprint device is opened here, before the recording dialog is shown, so
                // a device that cannot be opened ends the command with an error and no dialog
                // appears.
                if (!DeviceConfig.Instance.device.Open())
                {
                    UserMessageBox.Error("无法打开指纹模块！", "错误");
                    return;
                }
                doShowDialog<RecordFingerViewMode>(new ParameterOverride("user", CurrentUser));
            }
        }

        private DelegateCommand _changePsw;

        public DelegateCommand ChangePasswordCommand
        {
            get
            {
                if (_changePsw == null) _changePsw = new DelegateCommand(changePassword);
                return _changePsw;
            }
        }

        private void changePassword()
        {
            if (CurrentUser != null) 
                doShowDialog<ChangeUserPasswordViewModel>(new ParameterOverride("current",CurrentUser));
        }

        /// <summary>
        /// Returns true only when the service deletes the user. A user marked Online is refused
        /// before any confirmation, and a declined prompt or no selection returns false.
        /// </summary>
        public override bool doDeleteItem()
        {
            if (CurrentUser != null)
            {
                var msg = string.Format("是否要删除用户\"{0}\"", CurrentUser.username);
                if(CurrentUser.Online)
                {
                    UserMessageBox.Info("不能删除正在使用的用户", "系统信息");
                    return false;
                }
                if (UserMessageBox.Confirm(msg, "系统信息"))
                {
                    // Fingerprints are removed before the user record, and only the outcome of
                    // deleteUser becomes the return value.
                    doUser.dltUserFinger((int)CurrentUser.sid);
                    return CurrentUser.deleteUser();
                }
            }
            return false;
        }

        public override bool doAddItem()
        {
            return doShowDialog<AddUserViewModel>().MakeChange;
        }


        /// <summary>
        /// True only when the logged-in privilege in EnvironmentInfo.userPri is 0.
        /// </summary>
        public bool IsAdmin
        {
            get
            {
                return EnvironmentInfo.userPri == 0;
            }
        }

        /// <summary>
        /// Re-read from the grid's current item on every access, so each use reflects the row
        /// selected at that moment.
        /// </summary>
        private UserInfo CurrentUser
        {
            get
            {
                return getCurrentItem<UserInfo>();
            }
        }

        /// <summary>
        /// The super user cannot be edited here. Otherwise the edit dialog gets the selected user
        /// under the name current, and its MakeChange result is returned. With no row selected, the
        /// method returns true.
        /// </summary>
        public override bool doSaveItem()
        {
            if (CurrentUser != null)
            {
                if (CurrentUser.SuperUser)
                {
                    UserMessageBox.Info("不能更改admin用户权限", "系统信息");
                    return false;
                }
                return doShowDialog<UserEditViewModel>(new ParameterOverride("current", CurrentUser)).MakeChange;

            }
            return true;
        }

        /// <summary>
        /// Builds four columns: three read-only text columns bound by property name to username,
        /// levelString and verifyOtherString, and a template column whose cells come from a XAML
        /// resource. The page size is fixed at 10 rows.
        /// </summary>
        public override void doInitDataGrid()
        {

            MainGrid.Columns.Add(new DataGridTextColumn
            {
                IsReadOnly = true,
                Header = "用户",
                Binding = new Binding("username"),                
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                IsReadOnly = true,
                Header = "用户权限",
                Binding = new Binding("levelString") {Mode=BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                IsReadOnly = true,
                Header = "允许验证非本人登录权限",
                Binding = new Binding("verifyOtherString") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTemplateColumn
            {
                Header = "操作",
                CellTemplate = generateDataTemplate<DataTemplate>("/TorriMex.Module.User;Component/Views/UserOperationTemplate.xaml")
            });
            ItemsCountPerPage = 10;
        }

        /// <summary>
        /// Hands the base class's _dataList to the service to be filled.
        /// </summary>
        public override void doRefresh()
        {
            doUser.getAllUser(_dataList);
        }
    }
}
