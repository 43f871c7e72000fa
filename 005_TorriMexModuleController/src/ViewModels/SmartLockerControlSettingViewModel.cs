/*
 * Sends one fixed command to an access device: the constructor sets type LocalHostSpecial and
 * parm1 0xD1, and ExcuteCommand sends it and reports success or failure.
 */
using TorriMex.Module.Message;
using Microsoft.Practices.Prism.Commands;

using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.Module.User;
using TorriMex.Common;

namespace TorriMex.Module.Controller.ViewModels
{
    public class SmartLockerControlSettingViewModel : ChildWindowViewModelBase
    {
        private CmdInfo Cmd;
        public SmartLockerControlSettingViewModel(AccessDevice device)
            : base(WindowNames.SmartLockerControl)
        {
            Cmd = new CmdInfo();
            Cmd.device = device;
            Cmd.cmdType = CmdType.LocalHostSpecial;
            // Nothing on this window changes parm1, so every send uses this same code.
            Cmd.parm1 = 0xD1;
        }
        /// <summary>
        /// Shows the device name when a device is bound, otherwise the window name.
        /// </summary>
        public override string Title
        {
            get
            {
                if (Cmd.device == null)
                    return WindowNames.SmartLockerControl;
                else
                    return ((DeviceBasic)Cmd.device).deviceName;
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
            // With no device, nothing is sent and no message appears.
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
