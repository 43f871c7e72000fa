/*
 * Edits one access-rights record in the local access data: name, card number, password, verify and
 * unlock types, and expiration. Every property setter writes straight into the PriInfo passed to
 * the constructor, so that object changes as the user edits, whether or not it is saved. doLoading
 * fills the schedule and holiday choice lists from LocalDataManagement.Instance, and the
 * validators registered in checkList gate doSave. doSave parses the card number, requires a
 * credential for a record whose localIndex is -1, and hands the record to
 * LocalDataManagement.Instance.update.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.ObjectModel;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalPrivilegeEditViewModel : ChildWindowViewModelBase
    {

        public PriInfo CurrentPrivilege { get; private set; }

        public LocalPrivilegeEditViewModel(PriInfo currentPri)
            : base("新门禁权限编辑")
        {
            this.Password2 = "";
            this.Password1 = "";
            this.ScheduleList = new ObservableCollection<ScheduleInfo>();
            this.HolidayList = new ObservableCollection<HolidayInfo>();
            CurrentPrivilege = currentPri;
            // A card number of 0 leaves CardNo null. The field then shows empty, and doSave reads
            // it back as 0.
            if (currentPri.cardNo > 0)
            {
                CardNo = "" + currentPri.cardNo;
            }
            checkList.Add("pw", CurrentPrivilege.checkPassword);
            checkList.Add("pw2", checkPassword2);
            checkList.Add("Name", checkName);
            // Seeding both entries with the stored password lets the confirmation check pass until
            // the user types in either box. The stored value stays in OldPassword.
            OldPassword = CurrentPrivilege.password;
            Password1 = Password2 = this.OldPassword;
            // IsExpired true stands for a MinValue expiration date. When true, the setter writes
            // MinValue again; when false, it leaves the date alone.
            if (currentPri.expirationDate == System.DateTime.MinValue)
            {
                IsExpired = true;
            }
            else
            {
                IsExpired = false;
            }

        }

        /// <summary>
        /// These values are fixed here; the properties are virtual so a derived view model can
        /// change them.
        /// </summary>
        public virtual bool showDev
        {
            get
            {
                return false;
            }
        }



        public virtual bool CardEnable
        {
            get
            {
                return true;
            }
        }
        
        public virtual bool NameEnable
        {
            get
            {
                return true;
            }
        }

        public string OldPassword { get; set; }


        /// <summary>
        /// Each list starts with a "none" entry whose localIndex is 255, followed by the dictionary
        /// values in the dictionary's enumeration order.
        /// </summary>
        protected override void doLoading()
        {
           
            ScheduleInfo sn = new ScheduleInfo();
            sn.localIndex = 255;
            sn.name = "无";
            ScheduleList.Add(sn);
            foreach(ScheduleInfo s in LocalDataManagement.Instance.scheduleDic.Values)
            {
                ScheduleList.Add(s);
            }
            HolidayInfo hn = new HolidayInfo();
            hn.localIndex = 255;
            hn.name = "无";
            HolidayList.Add(hn);
            foreach (HolidayInfo sh in LocalDataManagement.Instance.holidayDic.Values)
            {
                HolidayList.Add(sh);
            }
        }

        public ObservableCollection<ScheduleInfo> ScheduleList { get; private set; }
        public ObservableCollection<HolidayInfo> HolidayList { get; private set; }

        public DateTime ExpirationDate
        {
            get
            {
                return CurrentPrivilege.expirationDate;
            }
            set
            {
                CurrentPrivilege.expirationDate = value;
                RaisePropertyChanged("ExpirationDate");
            }
        }

        /// <summary>
        /// A record with id 0 counts as new.
        /// </summary>
        public bool bAddNew
        {
            get
            {
                return this.CurrentPrivilege.id == 0;
            }
        }

        public string Name
        {
            get
            {
                return this.CurrentPrivilege.name;
            }
            set
            {
                CurrentPrivilege.name = value;
                RaisePropertyChanged("Name");
            }
        }

        public bool IsCombo
        {
            get
            {
                return this.CurrentPrivilege.isCombo;
            }
            set
            {
                this.CurrentPrivilege.isCombo = value;
                RaisePropertyChanged("IsCombo");
            }
        }

        private string _cardNo;
        public string CardNo
        {
            get
            {
                return this._cardNo;
            }
            set
            {
                this._cardNo = value;
                RaisePropertyChanged("CardNo");

            }
        }

        private  DelegateCommand<string> _changePasswordComman;
        private string Password2;
        private string Password1;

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

        /// <summary>
        /// The typed password goes into the record at once, before any confirmation. Password1
        /// keeps it for comparison with the confirmation entry.
        /// </summary>
        private void PasswordChanged(string password)
        {
            CurrentPrivilege.password = password;
            Password1 = password;
        }



        private  DelegateCommand<string> _changePasswordComman2;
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

        public string checkName()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                return "姓名不可为空";
            }

            return string.Empty;
        }

        /// <summary>
        /// Besides comparing, a match copies Password1 into the record, so this validator keeps the
        /// record's password in step with the entry.
        /// </summary>
        public string checkPassword2()
        {
            if (Password2 != Password1)
            {
                return "两次输入的密码不一致";
            }
            else
            {
                CurrentPrivilege.password = Password1;
                return string.Empty;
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

        protected virtual void doSave()
        {
            if (this.hasError)
            {
                Module.Message.UserMessageBox.Error(this.Error, "错误");
                return;
            }
            // An empty card field means card 0. Text that does not parse as a uint, such as "12a"
            // or a value above 4294967295, stops the save with a format error.
            uint cardNo = 0;
            if (!string.IsNullOrWhiteSpace(CardNo))
            {
                if (!uint.TryParse(CardNo, out cardNo))
                {
                    Module.Message.UserMessageBox.Error("卡号格式不正确！", "错误");
                    return;
                }
            }
            // A record with localIndex -1 and fingerCrc 0 must have a card. An empty card field is
            // refused for such a record, but the same record with a nonzero fingerCrc may be saved
            // without a card. Records with any other localIndex skip this rule.
            if (CurrentPrivilege.localIndex == -1 && CurrentPrivilege.fingerCrc == 0 && cardNo == 0)
            {
                Module.Message.UserMessageBox.Error("卡号不可为空！", "错误");
                return;
            }
            // The parsed card is written only after all checks pass, so a refused save leaves the
            // record's cardNo as it was.
            CurrentPrivilege.cardNo = cardNo;

            // On success the window closes. On failure it stays open, and the edited record
            // remains changed in memory.
            if (LocalDataManagement.Instance.update(CurrentPrivilege))
            {
                Module.Message.UserMessageBox.Info("保存成功", "系统信息");
                this.Close();
            }
            else
            {
                Module.Message.UserMessageBox.Error("保存失败", "错误");
            }
        }

        /// <summary>
        /// Stored as a byte on the record and cast back to the enum on read, so a stored byte with
        /// no matching member still comes back as that numeric value.
        /// </summary>
        public NewVerifyType VerifyType
        {
            get
            {
                return (NewVerifyType)CurrentPrivilege.verifyType;
            }
            set
            {
                CurrentPrivilege.verifyType = (byte)value;
                RaisePropertyChanged("VerifyType");
            }
        }

        public UnlockType UnlockType
        {
            get
            {
                return (UnlockType)this.CurrentPrivilege.unlockType;
            }
            set
            {
                this.CurrentPrivilege.unlockType = (byte)value;
                RaisePropertyChanged("UnlockType");
            }
        }

        private bool _IsExpired;
        /// <summary>
        /// Turning this on sets the date to MinValue. Turning it off keeps whatever date is set, so
        /// a record at MinValue stays there until a date is picked.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                return _IsExpired;
            }
            set
            {
                _IsExpired = value;
                if (value)
                {
                    ExpirationDate = System.DateTime.MinValue;
                }
                RaisePropertyChanged("IsExpired");
            }
        }
    }
}
