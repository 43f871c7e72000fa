/*
 * Remote-control dialog for one cabin device. The user picks one of the RemoteControlType commands
 * in TypeList, with Unlock preselected. ExcuteCommand sends the choice through the device's
 * sendRemoteCommand and reports the result in a message box. The constructor's device also
 * supplies the name shown in the title.
 */
using System.Collections.Generic;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 防护舱远程控制
    /// </summary>
    public class CabinSystemControlSettingViewModel : ChildWindowViewModelBase
    {
        private CabinDevice currentDevice;
        private DelegateCommand _excuteCommand;

        public CabinSystemControlSettingViewModel(CabinDevice device)
            : base(WindowNames.CabinSystemControl)
        {
            currentDevice = device;
            // Only these eight commands can be chosen here; SelectedType starts on the first of
            // them.
            TypeList = new List<RemoteControlType>
            {
                RemoteControlType.Unlock, RemoteControlType.KeepOpen, RemoteControlType.ExitKeepOpen,
                RemoteControlType.Close, RemoteControlType.ExitClose, RemoteControlType.Stop,
                RemoteControlType.ExitStop, RemoteControlType.Reset
            };
            SelectedType = RemoteControlType.Unlock;
        }

        public override string Title
        {
            get { return WindowNames.CabinSystemControl + "-" + currentDevice.deviceName; }
        }

        public List<RemoteControlType> TypeList { get; private set; }

        public RemoteControlType SelectedType { get; set; }

        public DelegateCommand ExcuteCommand
        {
            get
            {
                if (_excuteCommand == null)
                    _excuteCommand = new DelegateCommand(doExcuteCommand);
                return _excuteCommand;
            }
        }

        /// <summary>
        /// Runs synchronously on the calling thread and does not close the window, so several
        /// commands can be sent in a row. A false return is the only failure it reports.
        /// </summary>
        private void doExcuteCommand()
        {
            if (currentDevice.sendRemoteCommand(SelectedType))
                UserMessageBox.Info("命令发送成功", "系统信息");
            else
                UserMessageBox.Error("命令发送失败", "错误");
        }
    }
}
