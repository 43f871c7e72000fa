/*
 * Drives the login child window: validates the username and password, checks the network, verifies
 * credentials through UserManagement and publishes the outcome as events. The constructor reads
 * registry settings and a logo file once to set the display properties. The view passes the
 * password in through ChangePasswordCommand, and LoginCommand runs doLogin. The bClosed flag links
 * doLogin and Close, so closing the window without a successful login publishes ExitEvent instead
 * of simply closing.
 */
using TorriMex.Common;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using System.ComponentModel;
using System.IO;

namespace TorriMex.Module.User.ViewModels
{
    public class LoginViewModel : ChildWindowViewModelBase, IDataErrorInfo
    {

        private bool _showLogo;
        private string _logoUrl;

        public string logoUrl
        {
            get
            {
                return _logoUrl;
            }
        }

        public bool ShowLogo
        {
            get
            {
                return _showLogo;
            }
        }

        public string Password;
        private DelegateCommand _loginCommand;
        private DelegateCommand<string> _changePasswordCommand;
        private DelegateCommand _changeSettingCommand;
        private Common.NetWorkData doNetData = new Common.NetWorkData();
        private UserManagement doUser = UserManagement.Instance;
        /// <summary>
        /// Stays true until a login succeeds; Close reads it to choose between publishing ExitEvent
        /// and a normal close.
        /// </summary>
        bool bClosed = true;
        private string _company = string.Empty;
        private bool _isnotSysania = false;
        public LoginViewModel() : base(WindowNames.Login) {
            // Registers one validator per property name in checkList, so each validator is looked
            // up by the name of the property being checked.
            checkList.Add("Username", checkUsername);
            checkList.Add("Password", checkPassword);
            // The key is opened read-only; if it is absent, CompanyName stays empty and
            // IsNotSysania stays false.
            RegistryKey ApplicationKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\TorriMex\\settings", false);
            if (ApplicationKey != null)
            {
                var obj = ApplicationKey.GetValue("isaland");
                // Only a value whose text is exactly "0" sets the flag; a missing value or any
                // other text leaves it false.
                if(obj != null && obj.ToString()=="0")
                {
                    _isnotSysania = true;
                }
                // A missing "company" value joins as an empty string, so CompanyName becomes the
                // suffix alone.
                _company = ApplicationKey.GetValue("company")+"出品";
               
            }
            // If the logo file exists, it turns the logo on and clears IsNotSysania, whatever the
            // registry said.
            string url = Path.Combine(ApplicationFilePath.logoPath, "logo.jpg");
            if (File.Exists(url))
            {
                _logoUrl = url;
                _isnotSysania = false;
                _showLogo = true;
            }
            
        }


        /// <summary>
        /// Starts with the last username saved in EnvironmentInfo, which doLogin writes back after
        /// a successful login.
        /// </summary>
        private string _username = EnvironmentInfo.username;

        private string checkUsername()
        {
            return doUser.checkUserName(_username);
        }
        private string checkPassword()
        {
            return doUser.checkPassword(Password);
        }
        public string CompanyName
        {
            get
            {
                return _company;
            }
        }

        public bool IsNotSysania
        {
            get
            {
                return _isnotSysania;
            }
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

        public DelegateCommand LoginCommand
        {
            get
            {
                if (_loginCommand == null)
                {
                    _loginCommand = new DelegateCommand(doLogin);
                }
                return _loginCommand;
            }
        }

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

        /// <summary>
        /// Stores the password in a plain field without raising PropertyChanged; checkPassword and
        /// doLogin read it later.
        /// </summary>
        private void PasswordChanged(string password)
        {
            Password = password;
        }

        private void doLogin()
        {
            // Any non-blank validation error stops the login before the network is touched.
            if (!string.IsNullOrWhiteSpace(Error))
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }
            if (doNetData.initNetWork())
            {
                // A result of 1 means success; 2, 0 and 3 each show their own error message, and
                // any other value shows nothing.
                int res = doUser.verifyUser(_username, Password);
                if (res == 1)
                {
                    EnvironmentInfo.username = _username;
                    EnvironmentInfo.password = EncodeAndDecode.createMD5(Password);
                    // This must be cleared before Close, so Close takes base.Close and does not
                    // publish ExitEvent; LoginSuccess is published only after that.
                    bClosed = false;
                    Close();
                    EventAggregator.GetEvent<LoginSuccess>().Publish(null);
                }
                else
                {
                    if(res == 2) UserMessageBox.Error("该账户正在被其它用户使用", "错误");
                    else if (res == 0) UserMessageBox.Error("登录失败", "错误");
                    else if (res == 3) UserMessageBox.Error("服务器正忙，请稍后重试...", "错误");
                }

            }
            else
            {
                UserMessageBox.Error("网络初始化失败", "错误");
            }

        }

        public DelegateCommand ChangeSettingCommand
        {
            get
            {
                if (_changeSettingCommand == null)
                {
                    _changeSettingCommand = new DelegateCommand(changeSetting);
                }
                return _changeSettingCommand;
            }
        }

        private void changeSetting()
        {
            doShowDialog<ConnectionSettingViewModel>();
        }
        /// <summary>
        /// Without a successful login, closing publishes ExitEvent with 0 and does not call
        /// base.Close.
        /// </summary>
        public override void Close()
        {
            if (bClosed)
                EventAggregator.GetEvent<ExitEvent>().Publish(0);
            else
                base.Close();
        }

    }
}
