/*
 * Asks the logged-in user to re-enter their password and sets OK when it matches. The view passes
 * the typed text in through ChangePasswordCommand, which only stores it. The save command and a
 * Return key press both run the same check against the stored hash in EnvironmentInfo.password.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;


namespace TorriMex.Module.User.ViewModels
{
    public class VerifyPasswordViewModel : ChildWindowViewModelBase
    {
        private string Password;
        private DelegateCommand<string> _changePasswordCommand;
        private DelegateCommand _userEditCommand;
        private DelegateCommand<KeyEventArgs> _keyUpCommand;
        private UserManagement doUser = UserManagement.Instance;
        public VerifyPasswordViewModel() : base(WindowNames.VerifyPassword) { }

        public DelegateCommand<string> ChangePasswordCommand
        {
            get
            {
                if (_changePasswordCommand == null)
                {
                    _changePasswordCommand = new DelegateCommand<string>(PasswordChanged);
                }
                return _changePasswordCommand;
            }
        }

        public bool OK
        {
            get;
            private set;
        }
        
        private void PasswordChanged(string password)
        {
            Password = password;
        }
        public DelegateCommand SaveUserCommand
        {
            get
            {
                if (_userEditCommand == null)
                {
                    _userEditCommand = new DelegateCommand(editUser);
                }
                return _userEditCommand;
            }
        }
        private void editUser()
        {
            // Null, empty or whitespace-only input is ignored without a message.
            if (!string.IsNullOrWhiteSpace(Password))
            {
                // The input is trimmed before hashing with EncodeAndDecode.createMD5, so leading
                // and trailing spaces do not count.
                if (EnvironmentInfo.password == EncodeAndDecode.createMD5(Password.Trim()))
                {
                    OK = true;
                    Close();
                }
                else
                {
                    UserMessageBox.Error("密码错误", "错误");
                    // Only the view model's copy is cleared, and a wrong password leaves OK false
                    // and the window open.
                    Password = "";
                }
            }

        }
        public DelegateCommand<KeyEventArgs> KeyUpCommand
        {
            get
            {
                if (_keyUpCommand == null)
                {
                    _keyUpCommand = new DelegateCommand<KeyEventArgs>(doKeyUp);
                }
                return _keyUpCommand;
            }
        }

        private void doKeyUp(KeyEventArgs e)
        {
            // Keys other than Return are ignored.
            if (e.Key == Key.Return)
            {
                editUser();
            }
        }


    }
}
