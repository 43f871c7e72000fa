/*
 * Edits the public and duress passwords of one access controller. Selecting a controller loads its
 * AccessDevice and its password rows. Saving writes every row to the access_pwd table, one
 * statement per row, keyed by controller sid and password type. Clearing the selection empties the
 * rows and blocks saving.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 旧门禁控制器的公用密码和胁迫密码：卡号密码、指纹密码各一行，每行5个公用密码和5个胁迫密码。
    /// </summary>
    public class PublicPasswordViewModel : ChildWindowViewModelBase
    {
        private AccessPasswordManagement doPassword = new AccessPasswordManagement();
        private DeviceManagement doDevice = new DeviceManagement();
        private AccessDevice currentDevice;
        private Device _selectedController;
        private DelegateCommand _saveCommand;

        public PublicPasswordViewModel()
            : base(WindowNames.PublicPassword)
        {
            ControllerList = doDevice.getAllDevice().FindAll(d => d.deviceType == DeviceType.AccessController);
            PasswordList = new ObservableCollection<AccessPassword>();
        }

        public List<Device> ControllerList { get; private set; }
        public ObservableCollection<AccessPassword> PasswordList { get; private set; }

        public Device SelectedController
        {
            get { return _selectedController; }
            set
            {
                _selectedController = value;
                // Resolves the chosen Device to its AccessDevice by sid. With no selection,
                // currentDevice becomes null, which doSave checks.
                currentDevice = value == null ? null : doDevice.getAccessDeviceBySid(value.sid);
                PasswordList.Clear();
                if (currentDevice != null)
                {
                    doPassword.GetAccessPswByDi(PasswordList, currentDevice);
                    // 控制器还没有密码记录时，给卡号密码和指纹密码各备一行
                    if (PasswordList.Count == 0)
                    {
                        PasswordList.Add(new AccessPassword() { controller = currentDevice, bFingerPassword = false });
                        PasswordList.Add(new AccessPassword() { controller = currentDevice, bFingerPassword = true });
                    }
                }
                RaisePropertyChanged("SelectedController");
            }
        }

        /// <summary>
        /// Packs a row's ten passwords into a fixed order: indexes 0 to 4 hold public passwords 1
        /// to 5 and indexes 5 to 9 hold duress passwords 1 to 5, which doSave pairs as i and i + 5.
        /// </summary>
        private static string[] passwords(AccessPassword pwd)
        {
            return new string[] { pwd.publicPassword1, pwd.publicPassword2, pwd.publicPassword3, pwd.publicPassword4, pwd.publicPassword5,
                pwd.forcePassword1, pwd.forcePassword2, pwd.forcePassword3, pwd.forcePassword4, pwd.forcePassword5 };
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null) _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        private void doSave()
        {
            if (currentDevice == null)
            {
                UserMessageBox.Info("请选择控制器", "系统信息");
                return;
            }
            foreach (AccessPassword pwd in PasswordList)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("DI", currentDevice.sid.ToString());
                // PT is 1 for the fingerprint row and 0 for the card row. For controller sid 7,
                // the fingerprint row sends DI 7 and PT 1.
                dic.Add("PT", pwd.bFingerPassword ? "1" : "0");
                string[] values = passwords(pwd);
                for (int i = 0; i < 5; i++)
                {
                    // Null passwords are sent as empty strings. With i = 0, PS1 takes
                    // publicPassword1 and BP1 takes forcePassword1.
                    dic.Add("PS" + (i + 1), values[i] ?? "");
                    dic.Add("BP" + (i + 1), values[i + 5] ?? "");
                }
                // UPDATE OR INSERT ... MATCHING(di,pt) updates the row with the same controller
                // and type, or inserts one, so saving twice still leaves one row per pair.
                if (!SQLManagement.SendWithNoReceipt("update or insert into access_pwd(di,pt,ps1,ps2,ps3,ps4,ps5,bp1,bp2,bp3,bp4,bp5) " +
                    "values(:DI,:PT,:PS1,:PS2,:PS3,:PS4,:PS5,:BP1,:BP2,:BP3,:BP4,:BP5) matching(di,pt)", dic))
                {
                    // Rows are written one at a time, so rows before the failing one are already
                    // stored.
                    UserMessageBox.Error("修改失败", "错误");
                    return;
                }
            }
            UserMessageBox.Info("修改成功", "系统信息");
        }
    }
}
