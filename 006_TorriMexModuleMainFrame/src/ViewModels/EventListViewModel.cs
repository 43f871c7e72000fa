/*
 * Keeps one alarm entry per monitored device and drives the alarm sound and popups from network
 * messages. refreshMeesage runs on the publishing thread. It turns device and event tables into
 * lists and hands them to the UI dispatcher. There handleRefreshDevice builds or updates EventList
 * and DicDevice, and handleRefreshEvent groups events by device id onto the matching entry. Events
 * for a device that is not loaded yet wait in tempEventList, under lockObj, until that device
 * arrives. After most changes doPlayAudio re-evaluates the buzzer or speech while the alarm switch
 * is on. Region selections decide which entries are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Windows;


using Microsoft.Practices.Prism.Events;

using TorriMex.Common;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using DalsaVo;
using TorriMex.Module.MainFrame.Events;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.Common.Events.Application;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.Module.MainFrame.监控区域.监控列表.ViewModels;
using TorriMex.ServiceOperation.Camera;
using TorriMex.Module.User;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Module.Message;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class EventListViewModel : ViewModelBase
    {
        public EventListViewModel()
        {
            // DicDevice and EventList hold the same DeviceWithEvent objects; the dictionary gives
            // lookup by device sid for incoming events, the collection is what the view binds to.
            DicDevice = new Dictionary<int, DeviceWithEvent>();
            doEvent = new ServiceOperation.Event.EventManagement();
            doController = new ServiceOperation.Device.DeviceManagement();
            RefreshEventCount = 0;
            // Stays true until the first device batch has been handled; until then incoming events
            // have no device to attach to.
            bFirstTime = true;

            lockObj = new object();
            tempEventList = new List<ServiceOperation.Event.Event>();

            // Starts from the saved voice switch and afterwards follows SwitchAlarmEvent through
            // switchAlarmChanged.
            switchAlarmOn = EnvironmentInfo.switchVoice;
            firstTimeGetStatus = true;
            listenAll = false;
            // -1 is the id reFreshSelectedRegioNode uses for a null selection, so the first real
            // selection always differs and triggers a refresh.
            lastCurrentID = -1;
            soundPlay = PlayAudioViewModel.Instance;
            // refreshMeesage may run on a non-UI thread, which is why it marshals every list
            // change through the UI dispatcher.
            EventAggregator.GetEvent<GetNetWorkData>().Subscribe(refreshMeesage);

            EventList = new ObservableCollection<DeviceWithEvent>();
            EventAggregator.GetEvent<TreeViewSelectedItemChangedEvent>().Subscribe(reFreshSelectedRegioNode);
            EventAggregator.GetEvent<SwitchAlarmEvent>().Subscribe(switchAlarmChanged);
            EventAggregator.GetEvent<ListenAllEvent>().Subscribe(refreshListenAll);

            EventAggregator.GetEvent<CloseShowCenterConfirmEvent>().Subscribe(doCloseCamera);

            //加载ip对讲系统
            if (AppConfig.Instance.EnalbeIpCamera)
            {
                // The IP intercom SDK is only started when enabled in AppConfig; on success its
                // reports are routed to IpCameraReport, on failure an error box is shown on the UI
                // thread.
                if (ServiceOperation.Camera.IPCameraCenter.Instance.initSDK())
                {
                    ServiceOperation.Camera.IPCameraCenter.Instance.reportIpCamera =
                        IpCameraReport;
                }
                else
                {
                    InvokeOnUIDispatcher(() =>
                    {
                        Module.Message.UserMessageBox.Error("IP对讲启动失败", "错误");
                    });
                }
            }
        }

        /// <summary>
        /// ip对讲上报
        /// </summary>
        /// <param name="rep"></param>
        private void IpCameraReport(ServiceOperation.Camera.CameraReport rep)
        {
            // Only open reports act; a report whose IP matches no known IP camera is dropped, and
            // the camera is tagged with its open type before being published so the receiver knows
            // where the request came from.
            if (rep.open)
            {
                var c = CameraManagement.Instance.getIpCameraByIP(rep.ip);
                if (c != null)
                {
                    c.openCameraType = OpenCameraType.OpenCameraTypeIpCameraReport;
                    EventAggregator.GetEvent<ShowCameraEvent>().Publish(c);
                }
            }
        }

        private Dictionary<int, DeviceWithEvent> DicDevice;
        private ServiceOperation.Event.EventManagement doEvent;
        private ServiceOperation.Device.DeviceManagement doController;
        private DeviceWithEvent _currentDevice;
        public ObservableCollection<DeviceWithEvent> EventList { get; private set; }

        public DeviceWithEvent CurrentDevice
        {
            get
            {
                return _currentDevice;
            }
            set
            {
                _currentDevice = value;
                RaisePropertyChanged("CurrentDevice");
            }
        }
        /// <summary>
        /// Counts handled event messages; the first 50 are dispatched with a wait, later ones
        /// without.
        /// </summary>
        private int RefreshEventCount;
        private bool bFirstTime;

        private readonly object lockObj;
        /// <summary>
        /// Guarded by lockObj wherever it is read or extended; each newly added device replays its
        /// matching entries from here, so events that arrived before the device are not lost.
        /// </summary>
        private List<ServiceOperation.Event.Event> tempEventList;

        private bool switchAlarmOn;
        private bool firstTimeGetStatus;

        //全程监控选项
        private bool listenAll;
        //当前选项
        private int lastCurrentID;

        /// <summary>
        /// Holds the open center-confirm window; while it is set, new confirmations are appended to
        /// it instead of opening another window, and CloseShowCenterConfirmEvent clears it.
        /// </summary>
        private ShowCenterConfirmViewModel sc;

        //声音播放
        private PlayAudioViewModel soundPlay;

        /// <summary>
        /// Dispatches on data.type; a message whose desData is null is ignored for every type.
        /// </summary>
        public void refreshMeesage(SysaNiaMessageData data)
        {
            if (data.desData != null)
            {
                if (data.type == SysaniaMessageType.handleDevice)
                {
                    DataSet ds = data.desData as DataSet;
                    // Device rows come from the table named "dev" and are parsed here, off the UI
                    // thread, before the list is handed to handleRefreshDevice.
                    List<Device> devlist = doController.getBackgroundDevices(ds.Tables["dev"]);

                    InvokeOnUIDispatcher(new delegateUpdateDeviceList(handleRefreshDevice), devlist);
                }
                else if (data.type == SysaniaMessageType.handleEvent)
                {
                    // While no device batch has been handled, each event message first sleeps 500
                    // ms on the calling thread.
                    RefreshEventCount++;
                    if (bFirstTime)
                    {
                        Thread.Sleep(500);
                    }
                    List<ServiceOperation.Event.Event> eventlist = doEvent.getAllEvent(data.desData as DataTable);
                    // Messages 1 to 50 block the caller until the UI thread has applied them; from
                    // the 51st message on the list is queued without waiting.
                    if (RefreshEventCount <= 50)
                        InvokeWaitOnUIDispatcher(new delegateUpdateEventList(handleRefreshEvent), eventlist);
                    else
                        InvokeOnUIDispatcher(new delegateUpdateEventList(handleRefreshEvent), eventlist);
                }
                else if (data.type == SysaniaMessageType.ConfirmEvents)
                {
                    // 确认报警
                    int di = (int)data.desData;
                    // A device id of 0 confirms all devices through confrimAllEvent; any other id
                    // confirms only that device.
                    if (di == 0)
                    {
                        InvokeOnUIDispatcher(confrimAllEvent);
                    }
                    else
                    {
                        // A device id that is not loaded is ignored; a device id of 0 means
                        // confirm every device instead.
                        InvokeOnUIDispatcher(() =>
                        {
                            DeviceWithEvent d;
                            if (DicDevice.TryGetValue(di, out d))
                                d.doConfirmEvent(true);
                        });
                    }
                    
                }
                else if (data.type == SysaniaMessageType.deleteDevice)
                {
                    // 删除设备
                    int di = (int)data.desData;
                    // Removal runs on the UI thread because EventList is bound to the view.
                    InvokeOnUIDispatcher(new delegateDeleteDevice(deleteDevice), di);
                }
                else if (data.type == SysaniaMessageType.refreshAccessDoor)
                {
                    bool bSigngle = (bool)data.desData;
                }
                else if (data.type == SysaniaMessageType.centerConfirm)
                {
                    // The table is parsed on the calling thread; the window itself is opened later
                    // through the dispatcher.
                    showCenterConfirm(data.desData as DataTable);
                }
                else if (data.type == SysaniaMessageType.popupEvent)
                {
                    showPopupEvent(data);
                }
                else if (data.type == SysaniaMessageType.deviceRealStauts)
                {
                    // 用于设备同步心跳的实时状态接收
                    if (!data.veriSysaniaServerMsgParams())
                    {
                        // The raw payload is logged when the message fails the server parameter
                        // check.
                        Logger.Debug(data.desData);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the wrapper by runtime type, testing AccessDevice first, then NewAccessDevice;
        /// every other device goes to CabinDeviceWithEvent through an as-cast.
        /// </summary>
        private DeviceWithEvent createDeviceWithEvent(Device dev)
        {
            if (dev is AccessDevice)
                return new AccessDeviceWithEvent(dev as AccessDevice);
            else if (dev is NewAccessDevice)
                return new NewAccessDeviceWithEvent(dev as NewAccessDevice);
            else return new CabinDeviceWithEvent(dev as CabinDevice);
        }

        private void handleRefreshDevice(List<Device> _devList)
        {
            // The first device batch fills the list and dictionary and replays buffered
            // events; every later batch either updates a known device or adds a new one.
            if (bFirstTime)
            {
                //第一次刷新报警队列，导入设备列表
                foreach (Device dev in _devList)
                {

                    //专变不显示在设备列表
                    if (!dev.showInListWatch || dev is MilaNixCabinDevice)
                        continue;

                    // Devices hidden from the watch list and MilaNixCabinDevice instances never
                    // get an entry, so their events stay buffered.
                    DeviceWithEvent devEv = createDeviceWithEvent(dev);

                    EventList.Add(devEv);//新建设备对象，加入设备列表，和用户选择设备列表

                    //加入设备字典
                    DicDevice.Add(devEv.device.sid, devEv);
                    // DicDevice.Add throws if two devices in the batch share a sid.
                    lock (lockObj)
                    {
                        // Buffered events for this device are replayed in ascending event sid
                        // order, then refreshEvent runs once for the whole set.
                        var addEvents = tempEventList.Where(e => e.di == dev.sid).OrderBy(e => e.sid).ToList();
                        if (addEvents.Count > 0)
                        {
                            foreach (ServiceOperation.Event.Event enew in addEvents)
                            {
                                devEv.addEvent(enew);
                            }
                            devEv.refreshEvent();
                        }
                    }
                }
                bFirstTime = false;
            }
            else
            {
                foreach (Device dev in _devList)
                {
                    //专变不显示在视图
                    if (!dev.showInListWatch || dev is MilaNixCabinDevice)
                        continue;

                    bool bListenAll = false;
                    DeviceWithEvent devEv = null;
                    // A device already known keeps its entry; only its Device object is swapped.
                    DicDevice.TryGetValue(dev.sid, out devEv);
                    if (devEv != null)
                    {
                        if(devEv is NewAccessDeviceWithEvent)
                        {
                            ((NewAccessDeviceWithEvent)devEv).currentDevice = (NewAccessDevice)dev;
                        }
                        //设备状态转移
                        DeviceCurrentStatus laststatus = devEv.device.currentStatus;
                        // The incoming Device replaces the old one, but currentStatus is copied
                        // over from the old object so the status held on the entry survives the
                        // refresh.
                        devEv.device = dev;
                        devEv.device.currentStatus = laststatus;
                        devEv.refreshEvent();
                    }
                    else
                    {
                        //设备新增
                        devEv = createDeviceWithEvent(dev);
                        // A late device takes lastCurrentID, the region id last applied to the
                        // other entries through refreshIsShow.
                        devEv.CurrentRegion = lastCurrentID;
                        EventList.Add(devEv);//新建设备对象，加入设备列表，和用户选择设备列表

                        //加入设备字典
                        DicDevice.Add(devEv.device.sid, devEv);
                        lock (lockObj)
                        {
                            var addEvents = from Event in tempEventList
                                            where (Event.di == dev.sid)
                                            orderby Event.sid
                                            select Event;

                            if (addEvents.Count() > 0)
                            {
                                // Set only for a newly added device that had buffered events, so
                                // the sound is re-evaluated for each such device in the batch.
                                bListenAll = true;
                                foreach (ServiceOperation.Event.Event enew in addEvents)
                                {
                                    devEv.addEvent(enew);
                                }
                                devEv.refreshEvent();
                            }
                        }
                    }
                    if (bListenAll && switchAlarmOn) doPlayAudio();

                }
            }
        }

        private void deleteDevice(int di)
        {
            // The dictionary entry is removed first; the list entry is then found by a linear
            // search on sid.
            DicDevice.Remove(di);
            DeviceWithEvent devEv = null;
            foreach (DeviceWithEvent device in EventList)
            {
                if (device.device.sid == di)
                {
                    devEv = device;
                    break;
                }
            }
            if (devEv != null)
            {
                // The entry's unhandled events are cleared before removal, so the following sound
                // check no longer counts them.
                devEv.unhandledEvent.Clear();
                EventList.Remove(devEv);
            }
            if (switchAlarmOn) doPlayAudio();
        }

        private void handleRefreshEvent(List<ServiceOperation.Event.Event> _eventList)
        {
            // Groups the batch by device id so each device is looked up once and refreshed once.
            var eventGroup = from evt in _eventList
                             group evt by evt.di into d
                             select d;

            foreach (var ed in eventGroup)
            {
                DeviceWithEvent device = null;
                DicDevice.TryGetValue(ed.Key, out device);
                if (device != null)
                {
                    foreach (ServiceOperation.Event.Event se in ed)
                    {
                        //报警主机不报 机顶盒报警
                        if (device.device.deviceType == DeviceType.newAccess
                            && se.fromSource > 0)
                        {
                            device.addEvent(se);
                        }
                        else
                        {
                            if (device.device.deviceType != DeviceType.newAccess)
                                device.addEvent(se);
                        }
                    }
                    device.refreshEvent();
                }
                else
                {
                    //设备没加载进来的时候到这个队列处理
                    lock (lockObj)
                    {
                        // The whole group is buffered when its device id is not loaded;
                        // handleRefreshDevice replays it when the device arrives.
                        tempEventList.AddRange(ed);
                    }
                }
            }

            if (switchAlarmOn)
                doPlayAudio();

            // Runs once, after the first event batch. With at most 200 devices, their last status
            // is fetched on a pool thread 200 ms apart; 200 devices take about 40 s. With more
            // than 200 the fetch is skipped, and the flag is still cleared.
            if (firstTimeGetStatus)
            {
                if (DicDevice.Count <= 200)
                {
                    List<DeviceWithEvent> devices = DicDevice.Values.ToList();
                    ThreadPool.QueueUserWorkItem(new WaitCallback(
                            s =>
                            {
                                // Iterates a copy of the devices taken on the UI thread.
                                foreach (DeviceWithEvent evt in devices)
                                {
                                    evt.refreshLastStatus();
                                    Thread.Sleep(200);
                                }
                            }
                        )
                    );
                }

                firstTimeGetStatus = false;
            }
        }

        /// <summary>
        /// Confirms every device; the sound is re-evaluated only when at least one device reports a
        /// change from doConfirmEvent.
        /// </summary>
        private void confrimAllEvent()
        {
            bool playAudio = false;
            foreach (DeviceWithEvent device in EventList)
            {
                if (device.doConfirmEvent(false))
                    playAudio = true;
            }
            if (playAudio && switchAlarmOn)
                doPlayAudio();

            GC.Collect();//回收去掉的报警对象
        }
                
        // 设置为语音播报后开启重要事件后触发
        private void doPlayAudio()
        {
            // For the AudioAlarm type the important-voice switch picks between the full buzzer
            // rule and the emergency-only rule; any other voice type uses speech.
            if (EnvironmentInfo.voiceType == AlarmType.AudioAlarm)
            {
                if (EnvironmentInfo.switchImportantVoice)
                {
                    doPlayAllAudio();
                    return;
                }
                else
                {
                    doPlayEmergencyAudio();
                }
                return;
            }
            else
            {
                doPlayVoiceAlarm();
            }
        }

        /// <summary>
        /// 播放语音提示（用户输入标题）
        /// </summary>
        private void doPlayVoiceAlarm()
        {
            // Speaks each device with unhandled events, in list order.
            foreach (var device in EventList)
            {
                if (device.HasUnhandleEvent)
                {
                    SpeechLibPlayer.Instance.doPlay(device);
                }
            }
        }

        //播放全部
        private void doPlayAllAudio()
        {
            // maxTime ends as the latest MaxImportantEventTime across all devices, or
            // DateTime.MinValue if none is later.
            bool emergencyAlarm = false;
            DateTime maxTime = DateTime.MinValue;
            bool hasAlarm = false;
            foreach (var device in EventList)
            {
                if (device.HasUnhandleEvent)
                    hasAlarm = true;
                if (device.haveEmergencyEvent)
                    emergencyAlarm = true;

                if (device.MaxImportantEventTime > maxTime)
                    maxTime = device.MaxImportantEventTime;
            }
            //开着 所有报警 开启蜂鸣器
            if (hasAlarm)
                soundPlay.startPlay(emergencyAlarm, maxTime);
            else
            {
                // With no unhandled event anywhere, the buzzer is stopped, but only if it is
                // currently playing.
                if (soundPlay.bPlay)
                    soundPlay.stopPlay();
            }
        }

        // 播放紧急事件声音
        private void doPlayEmergencyAudio()
        {
            bool emergencyAlarm = false;
            bool normalAlarm = false;
            bool offLine = false;
            foreach (var device in EventList)
            {
                if (device.HasUnhandleEvent)
                    normalAlarm = true;
                if (device.haveEmergencyEvent)
                    emergencyAlarm = true;
                if (!device.device.IsOnline)
                {
                    offLine = true;
                }
            }
            // Plays when some device has unhandled events and some device has an emergency event,
            // not necessarily the same one, or when offline alarms are enabled and any device is
            // offline. Example: one offline device with offLineAlarm on plays even without events.
            if ((normalAlarm && emergencyAlarm) || (AppConfig.Instance.offLineAlarm && offLine))
                soundPlay.startPlay();
            else
            {
                if (soundPlay.bPlay)
                    soundPlay.stopPlay();
            }
        }

        /// <summary>
        /// doPlayAudio does not check the switch itself, so turning it on plays at once and
        /// switchAlarmOn is updated afterwards.
        /// </summary>
        private void switchAlarmChanged(bool on)
        {
            if (on)
                doPlayAudio();
            else
            {
                if (soundPlay.bPlay)
                    soundPlay.stopPlay();
            }

            switchAlarmOn = on;
        }

        /// <summary>
        /// Turning listen-all on passes a null selection, which the region handler maps to id -1;
        /// turning it off changes nothing until the next tree selection.
        /// </summary>
        public void refreshListenAll(bool listenAll)
        {
            this.listenAll = listenAll;
            if (listenAll)
                reFreshSelectedRegioNode(null);
        }

        private void reFreshSelectedRegioNode(TreeViewModel currentItem)
        {
            // A region node yields its sid and a device node its region id; any other node type
            // yields 0, and null yields -1. Entries are refreshed only when the id differs from
            // lastCurrentID.
            int currentID = 0;
            if (currentItem != null)
            {
                if (currentItem is RegionNodeViewModel)
                {
                    currentID = (currentItem as RegionNodeViewModel).region.sid;
                }
                else if (currentItem is DeviceViewModel)
                    currentID = (currentItem as DeviceViewModel).device.reginID;//子节点直接选中方便切换
            }
            else
                currentID = -1;
            if (lastCurrentID != currentID)
            {
                foreach (var device in EventList)
                {
                    device.refreshIsShow(currentID);
                }

                lastCurrentID = currentID;


            }
        }

        #region "弹出设备事件窗口"
        private void showPopupEvent(Commands.Model.PopupEventModelInfo evtModelInfo)
        {
            if (evtModelInfo != null)
            {
                PopupEventViewModel pop = null;
                if (pop == null)
                {
                    // 需求规定正常信息的倒计时显示
                    if (evtModelInfo.msgType == PopupEventModelType.DirectorRequestFix || evtModelInfo.msgType == PopupEventModelType.NormalInfo)
                    {
                        // These two message types get a 30000 ms (30 s) countdown.
                        evtModelInfo.countDownMillisecond = 30000;
                    }
                    pop = doShowWindow<PopupEventViewModel>(new Unity.Resolution.ParameterOverride("eventInfo", evtModelInfo));
                }
                else
                {
                    pop.eventInfo = evtModelInfo;
                    pop.Show();
                }
                // DirectorAlarm popups get a different caption on the OK button.
                if (evtModelInfo.msgType == PopupEventModelType.DirectorAlarm)
                {
                    pop.OkBtnContent = "开锁";
                }
                
            }
        }

        /// <summary>
        /// Builds the popup model on the calling thread; eventDetail is null when additionalMsg is
        /// null. It then shows the popup on the UI thread and waits.
        /// </summary>
        private void showPopupEvent(SysaNiaMessageData msgData)
        {
            Module.MainFrame.Commands.Model.PopupEventModelInfo eventModelInfo = null;

            //解析消息体
            eventModelInfo = new Commands.Model.PopupEventModelInfo();
            eventModelInfo.msgType = (PopupEventModelType)msgData.popupEventModelType;
            eventModelInfo.eventStr = msgData.desData.ToString();
            eventModelInfo.eventDetail = msgData.additionalMsg?.ToString();
            eventModelInfo.msgUniqueID = msgData.msgUniqueID;
            eventModelInfo.tunnelID = msgData.tunnelID;

            InvokeWaitOnUIDispatcher(new delegatePopupEvent(showPopupEvent), eventModelInfo);
        }
        #endregion

        /// <summary>
        /// 对讲终端心跳包的消息处理
        /// </summary>
        /// <param name="msgData">消息包</param>
        private void SysaniaServerMsgHandler(SysaNiaMessageData msgData)
        {
            // All four identifiers must be non-blank. devDi is parsed with int.Parse, so a
            // non-numeric id throws FormatException.
            if (msgData == null || string.IsNullOrWhiteSpace(msgData.devDi)
                || string.IsNullOrWhiteSpace(msgData.tunnelID) || string.IsNullOrWhiteSpace(msgData.tunnelIndex)
                || string.IsNullOrWhiteSpace(msgData.devSid))
            {
                Logger.Info("设备同步状态时 设备信息是空的");
                return;
            }

            DeviceWithEvent curDevEvent;

            if (DicDevice != null
                && DicDevice.TryGetValue(int.Parse(msgData.devDi), out curDevEvent))
            {
                #region 设备同步状态处理
                // Only NewAccess entries are updated: the device is marked Normal and online, then
                // its last status is refreshed. A found entry of another type is left untouched.
                if (curDevEvent is NewAccessDeviceWithEvent)
                {
                    var genreconVisorDevEvent = (NewAccessDeviceWithEvent)curDevEvent;

                    if (genreconVisorDevEvent.currentDevice != null)
                    {
                        //刷新对讲终端
                        Logger.Info("设备同步状态时 刷新设备磁贴状态");

                        genreconVisorDevEvent.currentDevice.currentStatus = DeviceCurrentStatus.Normal;
                        genreconVisorDevEvent.currentDevice.IsOnline = true;
                        curDevEvent.refreshLastStatus();
                    }
                }
                #endregion
            }
            else
            {
                //没有对应的设备信息
                Logger.Info(string.Format("设备心跳 同步设备状态时，没有找到指定设备: {0}", msgData.devSid));
            }
        }

        #region "中心确认"
        /// <summary>
        /// 显示驾驶舱确认
        /// </summary>
        /// <param name="cb"></param>
        private void showCenterConfirm(CenterConfirmInfo cb)
        {
            // The first confirmation opens the window and keeps it in sc; later ones are added to
            // that window until the close event clears sc.
            if (cb != null)
            {
                if (sc == null)
                    sc = doShowWindow<ShowCenterConfirmViewModel>(new Unity.Resolution.ParameterOverride("info", cb));
                else
                {
                    sc.addShowCenterConfirm(cb);
                }
            }
        }

        private void doCloseCamera(object obj)
        {
            sc = null;
        }

        /// <summary>
        /// Without center-verify permission the message is dropped. It is also dropped when it
        /// names a device that is not loaded. Otherwise the loaded Device is attached and the
        /// window is opened on the UI thread with a wait.
        /// </summary>
        private void showCenterConfirm(DataTable data)
        {
            // 先检测当前是否有中心确认的权限（没有直接返回）
            if (!UserVerify.Instance.canCenterVerify)
                return;

            if (data != null)
            {
                CenterConfirmInfo cb = new CenterConfirmInfo();
                cb.fillData(data);

                // A confirmation naming a device that is not loaded is skipped.
                DeviceWithEvent dwe;
                if (!DicDevice.TryGetValue(cb.di, out dwe))
                    return;
                cb.device = dwe.device;
                InvokeWaitOnUIDispatcher(new delegateOpenCamera(showCenterConfirm), cb);
            }
        }


        #endregion

        #region "委托"
        /// <summary>
        /// These delegate types let typed arguments be passed to the dispatcher calls above.
        /// </summary>
        private delegate void delegateUpdateDeviceList(List<Device> eventlist);
        private delegate void delegateUpdateEventList(List<ServiceOperation.Event.Event> eventlist);
        private delegate bool delegateConfrimSingleEvent(bool bSingle);
        private delegate void delegateDeleteDevice(int di);
        private delegate void delegateOpenCamera(CenterConfirmInfo cb);

        private delegate void delegatePopupEvent(Commands.Model.PopupEventModelInfo eventModelInfo);
        #endregion

        #region "应用程序方法重写"
        /// <summary>
        /// Shuts down the three camera SDKs when the application exits.
        /// </summary>
        protected override void OnExit(int exitCode)
        {
            //退出时需要卸掉摄像程序
            DahuaCamera.exitSdk();
            HikCamera.exitSdk();
            IPCamera.exitSdk();
        }
        #endregion
    }
}
