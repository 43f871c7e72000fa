/*
 * Collects a new user's name, level and twice-entered password, validates them through checkList
 * and creates the user through UserManagement.addUser. The two passwords arrive only through the
 * string commands, which store them in plain fields. Each check reads those fields when it runs,
 * so validation sees whatever value was last sent. Save shows Error or the result of addUser, and
 * MakeChange is set only when the user is created.
 */
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.User.ViewModels
{
    public class AddUserViewModel : ChildWindowViewModelBase
    {
        public string Password = "";
        public string Password2 = "";
        private string _username = "";
        private UserPrivilege _level = UserPrivilege.User;
        private DelegateCommand<string> _changePasswordCommand;
        private DelegateCommand<string> _changePasswordCommand2;
        private DelegateCommand _saveCommand;
        private UserManagement doUser = UserManagement.Instance;

        public AddUserViewModel()
            : base(WindowNames.AddUser)
        {
            // Keys are property names. A check that returns null counts as valid, as the Password2
            // entry shows.
            checkList.Add("Username", () => doUser.checkUserName(_username));
            checkList.Add("Password", () => doUser.checkPassword(Password));
            checkList.Add("Password2", () => Password2 == Password ? null : "两次输入的密码不一致");
        }

        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                RaisePropertyChanged("Username");
            }
        }

        public UserPrivilege Level
        {
            get { return _level; }
            set
            {
                _level = value;
                RaisePropertyChanged("Level");
            }
        }

        public DelegateCommand<string> ChangePasswordCommand
        {
            get
            {
                if (_changePasswordCommand == null)
                    _changePasswordCommand = new DelegateCommand<string>(s => Password = s);
                return _changePasswordCommand;
            }
        }

        public DelegateCommand<string> ChangePasswordCommand2
        {
            get
            {
                if (_changePasswordCommand2 == null)
                    _changePasswordCommand2 = new DelegateCommand<string>(s => Password2 = s);
                return _changePasswordCommand2;
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        private void doSave()
        {
            // hasError and Error come from the checks above, so nothing is sent to the server
            // while any check fails.
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }
            // Level is sent as its int value. Only 0 closes the window. 1 shows the user-limit
            // message with EnvironmentInfo.MaxUserCount, 2 shows the duplicate-name message, and
            // any other code shows a generic failure. In those cases the dialog stays open so the
            // input can be corrected.
            switch (doUser.addUser(_username, Password, (int)_level))
            {
                case 0:
                    MakeChange = true;
                    Close();
                    break;
                case 1:
                    UserMessageBox.Error(string.Format("用户数量不能超过{0}个", EnvironmentInfo.MaxUserCount), "错误");
                    break;
                case 2:
                    UserMessageBox.Error("用户名已存在", "错误");
                    break;
                default:
                    UserMessageBox.Error("新增用户失败", "错误");
                    break;
            }
        }
    }
}
