/*
 * Drives the dialog that changes the public or duress password of one selected tunnel. The
 * password boxes send their text through ChangePasswordCommand and ChangePasswordCommand2 into
 * Password and Password2, and the checks registered in the constructor validate them. SaveCommand
 * writes Password straight to the TUNNEL_PASSWORD table for CurrentControll, which the user first
 * picks through GetControllerCommand. IsPublic chooses which of the two password rows is updated.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;
using Unity;
using Unity.Resolution;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    /// <summary>
    /// 公共密码管理的vm
    /// </summary>
    public class PublicPasswordViewModel : TorriMex.Common.ChildWindowViewModelBase
    {
        public PublicPasswordViewModel() :
            base("公用和胁迫密码管理")
        {
            this.ReaderNames = new ObservableCollection<string>();
            // The two checks are registered under the keys pw and pw2; doSave refuses to run while
            // hasError is set and shows Error instead.
            checkList.Add("pw", checkPassword);
            checkList.Add("pw2", checkPassword2);
        }

        public bool showDev
        {
            get
            {
                return true;
            }
        }

        private AccessTunnel _currentController;
        public AccessTunnel CurrentControll
        {
            get { return this._currentController; }
            set
            {
                this._currentController = value;
                RaisePropertyChanged("CurrentControll");
            }

        }


        /// <summary>
        /// Fixed label for the public-password option; ForceString is the duress-password label.
        /// </summary>
        public string PubString
        {
            get
            {
                return string.Format("公用密码");
            }
        }

        public string ForceString
        {
            get
            {
                return string.Format("胁迫密码");
            }
        }

        private DelegateCommand<string> _changePasswordComman = null;
        public DelegateCommand<string> ChangePasswordCommand
        {
            get
            {
                if (_changePasswordComman == null)
                {
                    _changePasswordComman = new DelegateCommand<string>(PasswordChanged);
                }
                return _changePasswordComman;
            }
        }

        public int _selectedIndex;
        public int SelectedIndex
        {
            get
            {
                return this._selectedIndex;
            }
            set
            {
                this._selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }

        public ObservableCollection<string> ReaderNames { get; private set; }


        public string Password = "";
        /// <summary>
        /// True updates the public password row (PASSWORD_TYPE 1); false updates the duress row
        /// (type 2).
        /// </summary>
        public bool _isPublic = true;
        private DelegateCommand<string> _changePasswordComman2 = null;
        public bool IsPublic
        {
            get { return _isPublic; }
            set
            {
                _isPublic = value;
                RaisePropertyChanged("IsPublic");
            }
        }

        AccessPasswordManagement doPassword = new AccessPasswordManagement();
        public string Password2 = "";
        /// <summary>
        /// Stores the command parameter sent by the first password box.
        /// </summary>
        private void PasswordChanged(string password)
        {
            Password = password;
        }


        public DelegateCommand<string> ChangePasswordCommand2
        {
            get
            {
                if (_changePasswordComman2 == null)
                {
                    _changePasswordComman2 = new DelegateCommand<string>(PasswordChanged2);
                }
                return _changePasswordComman2;
            }
        }
        private void PasswordChanged2(string password)
        {
            Password2 = password;
        }

        public string checkPassword()
        {
            // A blank password passes. Otherwise it fails when CommonHandler.checkLetterLength
            // reports a problem for the limit 8, and after that it must hold digits only, so
            // "1234" passes and "12ab" returns the numeric-only message.
            if (!string.IsNullOrWhiteSpace(Password))
            {
                if (CommonHandler.checkLetterLength(Password, 8))
                {
                    return "密码" + CommonHandler.LettersLengthEroor;
                }
                else
                {
                    if (!RegexPlus.checkNumericOnly(Password))
                    {
                        return "密码" + CommonHandler.NumericOnlyError;
                    }
                }
            }
            return string.Empty;
        }
        public string checkPassword2()
        {
            // Plain string comparison: two blank entries pass, while "1234" against "1243" fails.
            if (Password2 != Password)
            {
                return "两次输入的密码不一致";
            }
            else
            {
                return string.Empty;
            }
        }

        private DelegateCommand _saveCommand = null;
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

        private void doSave()
        {
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }
            if (CurrentControll != null)
            {
                // The update text is built directly: single quotes in the password are doubled and
                // null becomes an empty string. For tunnel id 7, IsPublic true and password 1234,
                // it sets pwd='1234' where TUNNEL_ID=7 and PASSWORD_TYPE=1. Password2 is never
                // written; it only feeds the match check.
                string sql = string.Format("update TUNNEL_PASSWORD set pwd='{2}'  where TUNNEL_ID={0} and PASSWORD_TYPE={1}", CurrentControll.id, IsPublic == true ? 1 : 2, (Password ?? "").Replace("'", "''"));
                // The boolean returned by updatePassword alone decides which message appears.
                if (doPassword.updatePassword(sql))
                {
                    UserMessageBox.Info("修改成功", "系统信息");
                }
                else
                {
                    UserMessageBox.Error("修改失败", "错误");
                }

            }
            else
            {
                UserMessageBox.Info("请选择控制器", "系统信息");
            }
        }

        /// <summary>
        /// 获取所选控制器
        /// </summary>
        private DelegateCommand _getControllerCommand = null;
        public DelegateCommand GetControllerCommand
        {
            get
            {
                if (_getControllerCommand == null)
                {
                    _getControllerCommand = new DelegateCommand(getController);
                }
                return _getControllerCommand;
            }
        }


        private AccessTunnel currentTunnel
        {
            get;
        }


        private void getController()
        {
            // Opens the picker in single-select mode with employee id 0 and blank lockType and
            // devId, so it lists tunnels filtered only by the device name typed there. Each
            // override is matched to the picker's constructor argument by name.
            SelectNewAccessViewModel viewModel = this.doShowDialog<SelectNewAccessViewModel>(new ParameterOverride("mutileSelect", false), new ParameterOverride("emWI", 0), new ParameterOverride("lockType", ""), new ParameterOverride("devId", ""));
            // An empty selection clears CurrentControll, while a null list leaves the previous
            // choice in place.
            if (viewModel.SelectedList != null)
                if (viewModel.SelectedList.Count > 0)
                {
                    CurrentControll = viewModel.SelectedList[0];
                }
                else
                {
                    CurrentControll = null;
                }
        }

    }
}
