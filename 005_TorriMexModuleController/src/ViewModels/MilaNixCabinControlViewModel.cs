/*
 * Lets the user pick one remote action for a cabin device and send it. The constructor builds a
 * single CmdInfo with the LocalHostSpecial type and binds it to the device. The three bool
 * properties act as a choice group: each one writes its action code into Cmd.parm1 when set to
 * true. ExcuteCommand sends whichever code was written last and reports the outcome in a message
 * box.
 */
using TorriMex.Module.Message;
using Microsoft.Practices.Prism.Commands;

using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.Common;

namespace TorriMex.Module.Controller.ViewModels
{
    public class MilaNixCabinControlViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Every property setter and doExcuteCommand share this object; parm1 holds the action
        /// currently selected.
        /// </summary>
        private CmdInfo Cmd;
        private MilaNixCabinDevice currentDevice;

        public MilaNixCabinControlViewModel(MilaNixCabinDevice device)
            : base(WindowNames.MilaNixCabinControl)
        {
            Cmd = new CmdInfo();
            currentDevice = device;
            Cmd.cmdType = CmdType.LocalHostSpecial;
            Cmd.device = currentDevice;

            // Selecting RemoteUnlock here makes 遥控开锁 the default action, so parm1 is filled even
            // if the user picks nothing.
            RemoteUnlock = true;
        }

        private bool _remoteUnlock;
        private bool _remoteLockClose;
        private bool _reset;
        public bool RemoteUnlock
        {
            get
            {
                return _remoteUnlock;
            }

            set
            {
                _remoteUnlock = value;
                // Setting false leaves parm1 unchanged; only a true value claims it, so the option
                // turned on last wins.
                if (value)
                    Cmd.parm1 = (byte)RemoteControlType.遥控开锁;
                RaisePropertyChanged("RemoteUnlock");
            }
        }
        public bool RemoteLockClose
        {
            get
            {
                return _remoteLockClose;
            }

            set
            {
                _remoteLockClose = value;
                if (value)
                    Cmd.parm1 = (byte)RemoteControlType.遥控关锁;
                RaisePropertyChanged("RemoteLockClose");
            }
        }
        public bool Reset
        {
            get
            {
                return _reset;
            }

            set
            {
                _reset = value;
                if (value)
                    Cmd.parm1 = (byte)RemoteControlType.重置控制器;
                RaisePropertyChanged("Reset");
            }
        }

        private DelegateCommand _excuteCommand;
        public DelegateCommand ExcuteCommand
        {
            get
            {
                if (_excuteCommand == null)
                {
                    _excuteCommand = new DelegateCommand(doExcuteCommand);
                }
                return _excuteCommand;
            }
        }

        private void doExcuteCommand()
        {
            // With no device, nothing is sent and no message appears; otherwise the bool returned
            // by excuteCmd picks the success or failure text.
            if (Cmd.device != null)
            {
                if (Cmd.excuteCmd())
                {
                    UserMessageBox.Info("命令发送成功", "系统信息");
                }
                else
                    UserMessageBox.Info("命令发送失败", "系统信息");
            }
        }
    }
}
