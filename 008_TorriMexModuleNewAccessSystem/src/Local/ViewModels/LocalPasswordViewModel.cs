/*
 * Lets the user set or clear either the public password or the duress password stored in the local
 * access-rights data. On loading, it makes sure the access file can be loaded into
 * LocalDataManagement.Instance, asking for a file by hand when the default path is missing, and
 * closes the window if that fails. Two commands capture the password entry and its confirmation,
 * and two validators registered in checkList judge them. doSave then writes the chosen password
 * into the shared instance and saves it.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Common;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalPasswordViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Confirmation entry. ChangePasswordCommand2 sets it, and checkPassword2 compares it with
        /// Password.
        /// </summary>
        public string Password2 = "";

        /// <summary>
        /// Entry captured through ChangePasswordCommand rather than a direct binding. If it is
        /// empty, the selected password is cleared on save.
        /// </summary>
        public string Password = "";
        private DelegateCommand<string> _changePasswordComman;
        public int _selectedIndex;
        public string PubString
        {
            get
            {
                // Reads the shared instance on each get to show whether the public password is
                // set. This class raises no change notice for PubString or ForceString.
                return String.Format("公用密码({0}设置)", string.IsNullOrWhiteSpace(LocalDataManagement.Instance.publicPwd) ? "未" : "已");
            }
        }
        public string ForceString
        {
            get
            {
                return String.Format("胁迫密码({0}设置)", string.IsNullOrWhiteSpace(LocalDataManagement.Instance.forcePwd) ? "未" : "已");
            }
        }

        /// <summary>
        /// True makes doSave target the public password; false targets the duress password.
        /// </summary>
        public bool _isPublic = true;

        private string fileName = "";

        OpenFileDialog openFile = new OpenFileDialog();

        private AccessPasswordManagement doPassword = new AccessPasswordManagement();

        public ObservableCollection<string> ReaderNames { get; private set; }

        public LocalPasswordViewModel()
            : base("公用和胁迫密码管理")
        {
            ReaderNames = new ObservableCollection<string>();
            // The base class's checkList receives the validators. doSave refuses to save while
            // hasError is set and shows Error instead.
            checkList.Add("pw", checkPassword);
            checkList.Add("pw2", checkPassword2);
        }

        public bool showDev
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Caches the access-file path and prompts for a file when the default is missing. Returns
        /// true only when loadFileData accepts the file. It runs on the UI dispatcher because it
        /// may show dialogs.
        /// </summary>
        protected bool checkFile()
        {
            var openOk = false;
            this.InvokeWaitOnUIDispatcher(new Action(() =>
                {
                    if (string.IsNullOrWhiteSpace(fileName))
                    {
                        fileName = LocalDataManagement.Instance.getFilePath("ACCESS.AD");
                    }
                    if (!File.Exists(fileName))
                    {
                        if (Module.Message.UserMessageBox.Confirm("未找到默认路径的权限文件，是否手动打开？", "系统信息"))
                        {
                            DialogResult result = openFile.ShowDialog();
                            if (DialogResult.OK == result)
                            {
                                fileName = openFile.FileName;
                            }
                        }
                    }
                    if (File.Exists(fileName))
                    {
                        if (LocalDataManagement.Instance.loadFileData(fileName))
                        {
                            openOk = true;
                        }
                        else
                        {
                            Module.Message.UserMessageBox.Error("数据格式不正确，无法加载！", "错误");
                        }
                    }
                }));
            return openOk;
        }

        /// <summary>
        /// Without loaded access data there is nothing to edit, so the window closes at once.
        /// </summary>
        protected override void doLoading()
        {
            if (!checkFile())
            {
                this.Close();
                return;
            }
        }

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

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }

        public bool IsPublic
        {
            get
            {
                return _isPublic;
            }
            set
            {
                _isPublic = value;
                RaisePropertyChanged("IsPublic");
            }
        }

        private void PasswordChanged(string password)
        {
            Password = password;
        }



        private DelegateCommand<string> _changePasswordComman2;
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

        /// <summary>
        /// An empty entry passes both checks, which is what lets the user clear a password.
        /// Otherwise, when checkLetterLength with 8 returns true, the length message is returned
        /// before the digits-only check runs.
        /// </summary>
        public string checkPassword()
        {
            if (!string.IsNullOrWhiteSpace(Password))
            {
                if (DalsaVo.CommonHandler.checkLetterLength(Password, 8))
                {
                    return "密码" + DalsaVo.CommonHandler.LettersLengthEroor;
                }
                if (!RegexPlus.checkNumericOnly(Password))
                {
                    return "密码" + DalsaVo.CommonHandler.NumericOnlyError;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Plain string comparison. A typed password with an empty confirmation fails, while both
        /// empty passes.
        /// </summary>
        public string checkPassword2()
        {
            if (Password2 != Password)
            {
                return "两次输入的密码不一致";
            }
            else
            {
                return String.Empty;
            }
        }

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

        private void doSave()
        {
            if (this.hasError)
            {
                Module.Message.UserMessageBox.Error(this.Error, "错误");
                return;
            }

            // A non-empty password is padded with 'f' to eight characters, so "1234" becomes
            // "1234ffff"; entries of eight or more characters stay unchanged. An empty entry
            // stores "", which clears the selected password.
            string password = "";
            if (!string.IsNullOrWhiteSpace(Password))
            {
                 password = Password.PadRight(8, 'f');
            }


            if (IsPublic)
            {
                LocalDataManagement.Instance.publicPwd = password;
            }
            else
            {
                LocalDataManagement.Instance.forcePwd = password;
            }
            // The password is already written into the shared instance before saving. The window
            // closes only on success; on failure the changed value stays in memory and the window
            // stays open.
            if (LocalDataManagement.Instance.saveData())
            {
                Module.Message.UserMessageBox.Info("保存成功", "系统信息");
                this.Close();
            }
            else
            {
                Module.Message.UserMessageBox.Error("保存失败", "错误");
            }
        }

    }
}
