/*
 * Sends one lock command to a single access device. The constructor builds a command bound to the
 * device and selects Unlock by default. Each option property, when set true, writes its own code
 * into parm1, so the most recently selected option decides what is sent; setting an option false
 * leaves parm1 unchanged. ExcuteCommand fills in the cash locker's door index for
 * FourGAccessDevice devices, sends the command and reports success or failure in a message box.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Module.Message;
using DalsaVo;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 加钞间控制设置
    /// </summary>
    public class CashLockerControlSettingViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Built once per window and reused for every send, so parm1 and parm2 keep their last
        /// values between sends.
        /// </summary>
        private CmdInfo Cmd;

        public CashLockerControlSettingViewModel(AccessDevice device)
            : base(WindowNames.CashLockerControl)
        {
            Cmd = new CmdInfo();
            Cmd.device = device;
            // Selecting Unlock here sets parm1 to its code before the first send.
            Unlock = true;
            Cmd.cmdType = CmdType.executeLock;
        }

        public override string Title
        {
            get
            {
                if (Cmd.device == null) return WindowNames.CashLockerControl;

                return Cmd.device.deviceName;
            }
        }

        
        private DelegateCommand _excuteCommand;
        public DelegateCommand ExcuteCommand
        {
            get
            {
                if (_excuteCommand == null)
                {
                    _excuteCommand=new DelegateCommand(doExcuteCommand);
                }

                return _excuteCommand;
            }
        }

        
        private bool _unlock;
        public bool Unlock
        {
            get
            {
                return _unlock;
            }
            set
            {
                _unlock = value;
                if (value)
                {
                    // Each option writes a different code into parm1; these are paired with radio
                    // buttons so only one is true at a time.
                    Cmd.parm1 = 0xa1;
                }
                this.RaisePropertyChanged("Unlock");
            }
        }


        private bool _protectOn;

        public bool ProtectOn
        {
            get
            {
                return _protectOn;
            }
            set
            {
                _protectOn = value;
                if (value)
                {
                    Cmd.parm1 = 0xa2;
                }
                this.RaisePropertyChanged("ProtectOn");
            }
        }

        private bool _protectOff;

        public bool ProtectOff
        {
            get
            {
                return _protectOff;
            }
            set
            {
                _protectOff = value;
                if (value)
                {
                    Cmd.parm1 = 0xa3;
                }
                this.RaisePropertyChanged("ProtectOff");
            }
        }

        private bool _lockClose;

        public bool LockClose
        {
            get
            {
                return _lockClose;
            }
            set
            {
                _lockClose = value;
                if (value)
                {
                    Cmd.parm1 = 0xa4;
                }
                this.RaisePropertyChanged("LockClose");
            }
        }

        private bool _stopLockClose;

        public bool StopLockClose
        {
            get
            {
                return _stopLockClose;
            }
            set
            {
                _stopLockClose = value;
                if (value)
                {
                    Cmd.parm1 = 0xa5;
                }
                this.RaisePropertyChanged("StopLockClose");
            }
        }

        /// <summary>
        /// Does nothing when no device is bound.
        /// </summary>
        private void doExcuteCommand()
        {
            if (Cmd.device != null)
            {
                // Only four-G devices get parm2, set to the index of the channel assigned the
                // CashLocker type; for other devices parm2 is left unset.
                if (Cmd.device is FourGAccessDevice)
                {
                    Cmd.parm2 = (Cmd.device as AccessDevice).getDoorIndex(DoorType.CashLocker, false);
                }

                // Shows a message for success and for failure and leaves the window open either
                // way.
                if (Cmd.excuteCmd())
                {
                    UserMessageBox.Info("命令发送成功", "系统信息");
                }
                else UserMessageBox.Info("命令发送失败", "系统信息");
            }
        }
    }
}
