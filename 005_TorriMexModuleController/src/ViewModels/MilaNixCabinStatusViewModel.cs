/*
 * Shows a MilaNix cabin controller's online state, its last stored status event and the status it
 * reports on request. Loading and every refresh send the MilaNixGetStatus remote command and
 * reread the last event. The reply arrives separately through the GetNetWorkData event, which the
 * constructor subscribes to and Close unsubscribes from. getStatus turns a matching reply into
 * Status.
 */
using System.Data;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.DeviceStatus;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 星辰控制器当前状态：打开和刷新时请求控制器上报状态，显示最新的状态事件
    /// </summary>
    public class MilaNixCabinStatusViewModel : ChildWindowViewModelBase
    {
        private MilaNixCabinDevice currentDevice;
        private DelegateCommand _refreshCommand;

        public MilaNixCabinStatusViewModel(MilaNixCabinDevice device)
            : base(WindowNames.MilaNixCabinStatus)
        {
            currentDevice = device;
            EventAggregator.GetEvent<GetNetWorkData>().Subscribe(getStatus);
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

        public MilaNixCabinControllerStatus Status { get; private set; }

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
            refresh();
        }

        private void refresh()
        {
            // Status is not updated here. It changes only when a reply reaches getStatus, while
            // the last event and online text are reread at once.
            currentDevice.sendRemoteCommand(RemoteControlType.MilaNixGetStatus);
            LastEvent = currentDevice.getLastStatusEvent();
            RaisePropertyChanged("LastEvent");
            RaisePropertyChanged("OnlineStatus");
        }

        /// <summary>
        /// The controller answers MilaNixGetStatus with a MilaNixStatus message; messages from other
        /// controllers are ignored, matched by sid as text.
        /// </summary>
        private void getStatus(SysaNiaMessageData data)
        {
            DataTable dt = data.desData as DataTable;
            // A reply is used only if it has the MilaNixStatus type, a source equal to this
            // device's sid as text, and a DataTable with at least one row. Only row 0 is read.
            if (data.type == SysaniaMessageType.MilaNixStatus && data.source == currentDevice.sid.ToString() && dt != null && dt.Rows.Count > 0)
            {
                var status = new MilaNixCabinControllerStatus();
                status.fillData(dt.Rows[0]);
                Status = status;
                RaisePropertyChanged("Status");
            }
        }

        public override void Close()
        {
            // Without this the subscription can keep delivering replies to this view model after
            // its window is closed.
            EventAggregator.GetEvent<GetNetWorkData>().Unsubscribe(getStatus);
            base.Close();
        }
    }
}
