using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 星辰控制器当前状态：打开时请求控制器上报状态，显示最新的状态事件
    /// </summary>
    public class MilaNixCabinStatusViewModel : ChildWindowViewModelBase
    {
        private MilaNixCabinDevice currentDevice;
        private DelegateCommand _refreshCommand;

        public MilaNixCabinStatusViewModel(MilaNixCabinDevice device)
            : base(WindowNames.MilaNixCabinStatus)
        {
            currentDevice = device;
        }

        public override string Title
        {
            get { return currentDevice.deviceName + "-" + WindowNames.MilaNixCabinStatus; }
        }

        public string OnlineStatus
        {
            get { return currentDevice.IsOnlineString; }
        }

        public ServiceOperation.Event.Event LastEvent { get; private set; }

        public DelegateCommand RefreshCommand
        {
            get
            {
                if (_refreshCommand == null)
                    _refreshCommand = new DelegateCommand(refresh);
                return _refreshCommand;
            }
        }

        protected override void doLoading()
        {
            currentDevice.sendRemoteCommand(RemoteControlType.MilaNixGetStatus);
            refresh();
        }

        private void refresh()
        {
            LastEvent = currentDevice.getLastStatusEvent();
            RaisePropertyChanged("LastEvent");
            RaisePropertyChanged("OnlineStatus");
        }
    }
}
