/*
 * A view-model base class that pairs one Device with the events received for it and turns them
 * into bindable status, alarm and visibility state. addEvent files each incoming event into an
 * ever-growing list, a dictionary of unconfirmed events keyed by sid and a highest-sid top event,
 * and updates online state from the low byte of the event ID. refreshEvent then rebuilds the
 * derived flags in order (visibility, alarm levels, device status), raises property changes and
 * publishes event-aggregator messages, partly on the thread pool. Confirmation clears every
 * unconfirmed event at once, and remote-control commands dispatch to virtual hooks that subclasses
 * fill in.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.MainFrame.Events;
using TorriMex.Module.Message;
using TorriMex.Module.User;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Report;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Unity.Resolution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public abstract class DeviceWithEvent : ViewModelBase
    {
        private Device _device = null;
        private Event _currentStatusEvent = null;
        /// <summary>
        /// Last status that was published; refreshDeviceStatus compares device.RealCurrentStatus
        /// against it to decide whether to publish again.
        /// </summary>
        public DeviceCurrentStatus _lastCurrentStatus;
        /// <summary>
        /// Holds the event with the highest positive sid seen so far; assigned only through the
        /// TopEvent setter inside addEvent.
        /// </summary>
        public Event _topEvent = null;
        private bool _haveEmergencyEvent = false;
        private bool _haveImportantEvent = false;

        /// <summary>
        /// True only while doViewEventList has the event list dialog open; refreshEvent checks it
        /// before queuing a view refresh.
        /// </summary>
        private bool IsOpenViewList = false;
        private DelegateCommand _viewEventListCommand;
        public virtual bool CanLiandongCtl { get; set; } = false;  //是否是联动显示
        protected bool _remoteControlVisible = true;

        /// <summary>
        /// Starts with CurrentRegion -1 and a status taken from dev.IsOnline, and subscribes
        /// doRefreshDeviceStatus so that a RegionTreeGetEventStatusEvent republishes this device's
        /// status.
        /// </summary>
        public DeviceWithEvent(Device dev)
        {
            this._device = dev;
            eventList = new System.Collections.ObjectModel.ObservableCollection<Event>();
            unhandledEvent = new Dictionary<Int64, Event>();
            CurrentRegion = -1;
            if (dev.IsOnline) _lastCurrentStatus = DeviceCurrentStatus.在线;
            else _lastCurrentStatus = DeviceCurrentStatus.离线;
            EventAggregator.GetEvent<RegionTreeGetEventStatusEvent>().Subscribe(this.doRefreshDeviceStatus);
        }

        public AccessDevice accessDevice { get { return this.device as AccessDevice; } }

        private bool _isShow = false;
        public bool IsShow
        {
            get { return _isShow; }
            set { _isShow = value; RaisePropertyChanged("IsShow"); }
        }
        
        public Device device
        {
            get { return _device; }
            set { _device = value; RaisePropertyChanged("device"); }
        }

        public System.Collections.ObjectModel.ObservableCollection<Event> eventList { get; private set; }

        public int CurrentRegion { get; set; }

        /// <summary>
        /// Unconfirmed events keyed by sid; a second event with the same sid makes Add throw, which
        /// addEvent turns into a false return.
        /// </summary>
        public Dictionary<Int64, Event> unhandledEvent { get; private set; }

        public int UnhandleEventCount
        {
            get
            {
                if (unhandledEvent == null) return 0;
                return unhandledEvent.Count;
            }
        }

        public bool HasUnhandleEvent { get { return UnhandleEventCount > 0; } }

        private readonly int MaxEventCount = 1000;
        public string TopEventStr
        {
            get
            {
                // With no top event a fixed placeholder text is shown; for access devices expanded
                // event info is appended to the detail.
                if(_topEvent == null) return "暂无";
                if (device is AccessDevice)
                  return _topEvent.sysaniaEvent.eventDetail + " " + _topEvent.sysaniaEvent.addExpandEventInfo(device as AccessDevice, true);
                return _topEvent.sysaniaEvent.eventDetail;
            }
        }
        
        public virtual string CurrentStatus
        {
            get {
                // Calls addStatus on the cached status event each time it is read, so the text
                // always reflects the current device.
                if (_currentStatusEvent != null)
                {
                    _currentStatusEvent.addStatus(device);
                    if (_currentStatusEvent.status != null) return _currentStatusEvent.status.ToString();
                }
                return string.Empty;
            }
        }

        public string UnhandleEventStr
        {
            get
            {
                if (unhandledEvent.Count > 0)
                    return string.Format("有{0}条事件等待处理", unhandledEvent.Count);
                return string.Empty;
            }
        }

        public Event TopEvent
        {
            get { return _topEvent; }
            set
            {
                _topEvent = value;
                // Only events that carry status replace the cached status event, so an event
                // without status leaves the previous status text in place.
                if (_topEvent.haveStatus) _currentStatusEvent = _topEvent;
            }
        }

        /// <summary>
        /// 增加一条记录
        /// </summary>
        /// <param name="evt">事件记录</param>
        public virtual bool addEvent(Event evt)
        {
            try
            {
                // The camera hook and the emergency marker run for every event, including ones
                // with sid 0 or below that are not listed.
                if (evt.sysaniaEvent.reportCamera)
                    reportCamera(evt);
                if (evt.sysaniaEvent.eventLevel == EventLevel.Emergency)
                    device.emergencyEvent = evt.sysaniaEvent;
                // The list is trimmed only when no events are unconfirmed: with 1001 entries and
                // none pending it is cleared, leaving just the new event after the Add below.
                if (eventList.Count > MaxEventCount && !HasUnhandleEvent)
                {
                    eventList.Clear();
                }

                // Events with a positive sid are tracked; any other event only becomes the current
                // status event and is not listed or counted.
                if (evt.sid > 0)
                {
                    if (_topEvent == null)
                    {
                        TopEvent = evt;
                    }
                    else
                    {
                        // The top event follows the largest sid, so an event with a lower sid
                        // arriving later does not replace it.
                        if (evt.sid > _topEvent.sid)
                            TopEvent = evt;
                    }
                    // If the sid is already in unhandledEvent, Add throws here after TopEvent may
                    // already have changed, and the event is not added to eventList.
                    if (!evt.bConfrimed)
                    {
                        unhandledEvent.Add(evt.sid, evt);
                    }
                    eventList.Add(evt);
                    refreshStatus(evt);
                }
                else
                {
                    _currentStatusEvent = evt;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the card-holder record on a thread-pool thread and publishes it; devices that are
        /// not AccessDevice publish nothing.
        /// </summary>
        protected void reportAccessX83(Event evt)
        {
            ThreadPool.QueueUserWorkItem(s =>
            {
                if (device is AccessDevice)
                {
                    X83CardHolder x83 = new X83CardHolder();
                    x83.device = device as AccessDevice;
                    x83.eventTime = evt.strEventTime;
                    x83.eventInfo.eventID = evt.sysaniaEvent.eventID;
                    x83.eventInfo.eventName = evt.sysaniaEvent.eventName;
                    x83.eventInfo.eventLevel = evt.sysaniaEvent.eventLevel;
                    x83.eventInfo.eventDetail = evt.sysaniaEvent.eventDetail;
                    x83.eventInfo.cardID = evt.sysaniaEvent.cardID;
                    // er values 1 to 10 pick a door by one-based index, so er = 3 reads Doors[2];
                    // other values leave extraEventInfo unset.
                    if (evt.sysaniaEvent.er > 0 && evt.sysaniaEvent.er < 11)
                        x83.extraEventInfo = (device as AccessDevice).Doors[evt.sysaniaEvent.er-1].doorName;
                    // Card IDs above EnvironmentInfo.fingerID are shown by the name of bits 32 to
                    // 35 cast to FingerAssign, e.g. 0x300000001 gives FingerAssign value 3;
                    // smaller IDs are shown as the plain number.
                    x83.cardId = evt.sysaniaEvent.cardID > EnvironmentInfo.fingerID ?
                        EnumToString.GetName((FingerAssign)((evt.sysaniaEvent.cardID >> 32) & 0xF)) :
                        evt.sysaniaEvent.cardID.ToString();
                    x83.deviceId = device.deviceId;
                    if (device.region != null) x83.region = device.region.regionName;
                    x83.deviceName = device.deviceName;
                    EventAggregator.GetEvent<ShowAccess0X83Event>().Publish(x83);
                }
            }
            );
        }

        protected virtual void reportCamera(Event evt)
        {

        }

        protected virtual void refreshStatus(Event evt)
        {
            // Only the low byte of eventID is checked: 0xF0 sets the device online, 0xF1 sets it
            // offline, other codes change nothing here.
            byte code = (byte)(evt.sysaniaEvent.eventID & 0xff);
            if (code == 0xf0)
            {
                device.IsOnline = true;
                device.currentStatus = DeviceCurrentStatus.正常;
                refreshLastStatus();
            }
            else if (code==0xF1)
            {
                // An offline event older than device.lastOnlineTime is ignored, so a late-arriving
                // stale event cannot override a newer online state.
                if (evt.eventTime.Ticks >= device.lastOnlineTime.Ticks)
                {
                    device.IsOnline = false;
                    device.currentStatus = DeviceCurrentStatus.离线;
                    refreshLastStatus();
                }
            }
        }

        public string CurrentDeviceStatus
        {
            get {  return EnumToString.GetName(device.currentStatus); }
        }

        public void refreshLastStatus()
        {
            // The status event is loaded from the device only when none is cached yet.
            if (_currentStatusEvent == null)
            {
                _currentStatusEvent = device.getLastStatusEvent();
                RaisePropertyChanged("CurrentStatus");
            }
            RaisePropertyChanged("CurrentDeviceStatus");
        }

        /// <summary>
        /// Order matters: refreshIsShow and checkUnhandleEvents must update visibility and the
        /// alarm flags before refreshDeviceStatus reads those flags.
        /// </summary>
        public void refreshEvent()
        {
            RaisePropertyChanged("TopEventStr");
            RaisePropertyChanged("UnhandleEventStr");
            RaisePropertyChanged("CurrentStatus");
            refreshIsShow();
            checkUnhandleEvents();
            refreshDeviceStatus();
            if (IsOpenViewList)
            {
                ThreadPool.QueueUserWorkItem(refreshEventView);
            }
        }

        protected void refreshEventView(object obj)
        {
            EventAggregator.GetEvent<RefreshEventViewEvent>().Publish(this);
        }

        private void refreshDeviceStatus()
        {
            // Emergency outranks important; once neither is pending an alarm status falls back to
            // DeviceCurrentStatus.在线, while any other status is kept.
            if (haveEmergencyEvent)
                device.currentStatus = DeviceCurrentStatus.紧急报警;
            else if (HaveImportantEvent)
                device.currentStatus = DeviceCurrentStatus.重要报警;
            else
            {
                if (device.currentStatus == DeviceCurrentStatus.紧急报警 || device.currentStatus == DeviceCurrentStatus.重要报警)
                    device.currentStatus = DeviceCurrentStatus.在线;
            }
                
            // Publishes whenever the real status changed, and also on every call while unconfirmed
            // events remain, even if the status is unchanged.
            if(device.RealCurrentStatus != _lastCurrentStatus || HasUnhandleEvent)
            {
                _lastCurrentStatus = device.RealCurrentStatus;
                RaisePropertyChanged("CurrentDeviceStatus");
                ThreadPool.QueueUserWorkItem(doRefreshDeviceStatus);
            }
        }

        protected void doRefreshDeviceStatus(object obj)
        {
            EventAggregator.GetEvent<DeviceCurrentStatusChangedEvent>().Publish(device);
        }

        public void refreshIsShow(int regionID)
        {
            CurrentRegion = regionID;
            refreshIsShow();
        }
        
        /// <summary>
        /// A device in the selected region is always shown; with CurrentRegion -1 only devices
        /// holding unconfirmed events are shown; otherwise it is hidden.
        /// </summary>
        private void refreshIsShow()
        {
            if (device.reginID == CurrentRegion)
            {
                IsShow = true;
            }
            else
            {
                if (CurrentRegion == -1)
                {
                    if (unhandledEvent.Count > 0)
                        IsShow = true;
                    else
                        IsShow = false;
                }
                else
                    IsShow = false;
            }
        }

        public bool haveEmergencyEvent { get {  return _haveEmergencyEvent;  } }

        public bool HaveImportantEvent { get { return _haveImportantEvent; } }

        private DateTime _maxImPortantEventTime = DateTime.MinValue;

        public DateTime MaxImportantEventTime { get { return _maxImPortantEventTime; } }

        /// <summary>
        /// Recomputes both alarm flags from scratch over the pending events; _maxImPortantEventTime
        /// is never reset, so it keeps the latest important event time seen across all calls.
        /// </summary>
        public void checkUnhandleEvents()
        {
            _haveEmergencyEvent = false;
            _haveImportantEvent = false;
            foreach (Event evt in unhandledEvent.Values)
            {
                if (evt.sysaniaEvent.eventLevel == EventLevel.Emergency)
                {
                    _haveEmergencyEvent = true;
                }
                if (evt.sysaniaEvent.eventLevel == EventLevel.Important)
                {
                    _haveImportantEvent = true; 
                    if (evt.eventTime > _maxImPortantEventTime) _maxImPortantEventTime = evt.eventTime;
                }
            }
        }

        public DelegateCommand ViewEventListCommand
        {
            get
            {
                if(_viewEventListCommand == null)
                    _viewEventListCommand = new DelegateCommand(doViewEventList);
                return _viewEventListCommand;
            }
        }

        /// <summary>
        /// The flag is set only for the duration of the doShowDialog call, which receives this
        /// view-model as the "dev" parameter.
        /// </summary>
        private void doViewEventList ()
        {
            IsOpenViewList = true;
            base.doShowDialog<ViewEventListViewModel>(new ParameterOverride("dev", this));
            IsOpenViewList = false;
        }

        /// <summary>
        /// Returns false and does nothing when nothing is pending; otherwise every unconfirmed
        /// event is cleared at once, not just one.
        /// </summary>
        public bool doConfirmEvent(bool bSingle=true)
        {
            bool bres = false;
            if (HasUnhandleEvent)
            {
                bres = true;
                AccessDeviceWithEvent adev = this as AccessDeviceWithEvent;
                // For access devices with a pending cash-clearing event, the matching output
                // command is sent to the controller before the events are dropped.
                if(adev != null && adev.haveCashCEvent())
                {
                    adev.accessDevice.sendAccessOutputCommand(RemoteOutPutControlType.CashClearingEvent);
                }
                    unhandledEvent.Clear();
                refreshEvent();
                // bSingle lets a caller confirming many devices skip publishing the alarm-sound
                // switch for each one.
                if (bSingle) EventAggregator.GetEvent<SwitchAlarmEvent>().Publish(EnvironmentInfo.switchVoice);
            }
            return bres;
        }

        public virtual bool CanRemote { get {  return UserVerify.Instance.Visible;  } }

        public bool RemoteControlVisible
        {
            get { return _remoteControlVisible; }
            set { _remoteControlVisible = value; RaisePropertyChanged("RemoteControlVisible"); }
        }

        private DelegateCommand<object> _remoteControlCommand;
        public DelegateCommand<object> RemoteControlCommand
        {
            get
            {
                if (_remoteControlCommand == null)
                    _remoteControlCommand = new DelegateCommand<object>(doRemoteControl);
                return _remoteControlCommand;
            }
        }

        private void doRemoteControl(object type)
        {
            // Parameters that are not DeviceOperationType are ignored; an offline device blocks
            // every operation except OpenCamera, and values without a case do nothing.
            if (type is DeviceOperationType)
            {
                if ((DeviceOperationType)type != DeviceOperationType.OpenCamera && !device.IsOnline)
                {
                    UserMessageBox.Info("控制器已经下线", "系统信息");
                    return;
                }
                switch ((DeviceOperationType)type)
                {
                    case DeviceOperationType.OpenDoor:
                        doOpenDoor();
                        break;
                    case DeviceOperationType.CloseDoor:
                        doCloseDoor();
                        break;
                    case DeviceOperationType.OpenCamera:
                        doOpenCamera();
                        break;
                    case DeviceOperationType.More:
                        doMoreOperation();
                        break;
                    case DeviceOperationType.GangControl:
                        doGangControlOperation();
                        break;
                }
            }
        }

        /// <summary>
        /// Empty hooks here; subclasses override them to carry out the operation chosen in
        /// doRemoteControl.
        /// </summary>
        protected virtual void doOpenDoor() 
        {
        }

        protected virtual void doCloseDoor() 
        {
        }

        protected virtual void doOpenCamera()
        {

        }

        /// <summary>
        /// 更多的操作界面
        /// </summary>
        protected virtual void doMoreOperation()
        {

        }

        protected virtual void doGangControlOperation()
        {

        }
    }
}
