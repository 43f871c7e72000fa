/*
 * Changes one user's password after checking the old password, the new password's format and its
 * repeat. The three passwords come in through separate string commands into plain fields, and the
 * checkList entries read those fields when they run. On save, the plain new password goes to
 * updateUserPassword through a temporary UserInfo. Only after that succeeds is the stored hash on
 * CurrentUser replaced, and for the logged-in user EnvironmentInfo.password too, so the next
 * old-password check compares against the new hash.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.User.ViewModels
{
    /// <summary>
    /// The old password is checked against the user's stored MD5, or the login's when the caller
    /// passes a user without one.
    /// </summary>
    public class ChangeUserPasswordViewModel : ChildWindowViewModelBase
    {
        public string OldPassword = "";
        public string Password = "";
        public string Password2 = "";
        private DelegateCommand<string> _changePasswordCommand;
        private DelegateCommand<string> _changePasswordCommand2;
        private DelegateCommand<string> _changePasswordCommand3;
        private DelegateCommand _saveCommand;
        private UserManagement doUser = UserManagement.Instance;

        public ChangeUserPasswordViewModel(UserInfo current)
            : base(WindowNames.ChangeUserPassword)
        {
            CurrentUser = current;
            checkList.Add("OldPassword", checkOldPassword);
            checkList.Add("Password", () => doUser.checkPassword(Password));
            checkList.Add("Password2", () => Password2 == Password ? null : "两次输入的新密码不一致");
        }

        public UserInfo CurrentUser { get; private set; }

        private string checkOldPassword()
        {
            // The entered text is hashed before the comparison, so the stored value must be an MD5
            // string. A null result means the check passes.
            return EncodeAndDecode.createMD5(OldPassword) == (CurrentUser.password ?? EnvironmentInfo.password) ? null : "原密码错误";
        }

        public DelegateCommand<string> ChangePasswordCommand
        {
            get
            {
                if (_changePasswordCommand == null)
                    _changePasswordCommand = new DelegateCommand<string>(s => OldPassword = s);
                return _changePasswordCommand;
            }
        }

        public DelegateCommand<string> ChangePasswordCommand2
        {
            get
            {
                if (_changePasswordCommand2 == null)
                    _changePasswordCommand2 = new DelegateCommand<string>(s => Password = s);
                return _changePasswordCommand2;
            }
        }

        public DelegateCommand<string> ChangePasswordCommand3
        {
            get
            {
                if (_changePasswordCommand3 == null)
                    _changePasswordCommand3 = new DelegateCommand<string>(s => Password2 = s);
                return _changePasswordCommand3;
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
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }
            // Only the name and the plain new password are copied into the temporary object, so a
            // failed update leaves CurrentUser's stored hash unchanged.
            if (!new UserInfo { username = CurrentUser.username, password = Password }.updateUserPassword())
            {
                UserMessageBox.Error("修改密码失败", "错误");
                return;
            }
            CurrentUser.password = EncodeAndDecode.createMD5(Password);
            // Keeps the login's hash in step, because a later dialog opened for a user with no
            // stored password falls back to EnvironmentInfo.password.
            if (CurrentUser.username == EnvironmentInfo.username)
                EnvironmentInfo.password = CurrentUser.password;
            MakeChange = true;
            Close();
        }
    }
}
