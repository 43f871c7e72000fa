/*
 * Adapts a new-style access device for the map and monitoring views, building on DeviceWithEvent.
 * It formats the text for the highest-priority event and raises a camera when an alarm event maps
 * to a camera tunnel. It routes the open-door, remote-control and manual-control buttons to their
 * windows after checking for bound doors and user privilege. The base device and currentDevice
 * both come from the same constructor argument.
 */
using TorriMex.Basic;
using TorriMex.Common.Events.Application;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Module.Controller.ViewModels.NewAccess;
using Microsoft.Practices.Prism.Events;
using Unity.Resolution;
using System.Collections.Generic;
using System.Windows;
using TorriMex.Module.User;
using TorriMex.Module.Message;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// 门禁的设备装载类与设备的在地图里面显示相关的信息（包括地图与视频监控）
    /// </summary>
    public class NewAccessDeviceWithEvent : DeviceWithEvent
    {
        public NewAccessDeviceWithEvent(NewAccessDevice dev)
            : base(dev)
        {
            // Remote control starts hidden. currentDevice keeps the NewAccessDevice type so
            // tunnelList can be read without a cast.
            _remoteControlVisible = false;
            currentDevice = dev;
        }
        public NewAccessDevice currentDevice { get; set; }

        public override bool addEvent(ServiceOperation.Event.Event evt)
        {
            bool ret = base.addEvent(evt);
            return ret;
        }

        public override string CurrentStatus
        {
            get { return base.CurrentStatus; }
        }

        //门禁 区域列表暂存最高级别事件
        public string TopEventStr
        {
            get
            {
                // With no top event held, the fallback text is shown. For an AccessDevice, the
                // door prefix, event detail and the extra info from addExpandEventInfo are joined.
                // Any other device gets only the prefix and detail.
                if (_topEvent == null) return "暂无";
                if (device is AccessDevice)
                    return eventTunnelStr(_topEvent) + _topEvent.sysaniaEvent.eventDetail+" " +
                        _topEvent.sysaniaEvent.addExpandEventInfo(device as AccessDevice, true);
                else return eventTunnelStr(_topEvent) + _topEvent.sysaniaEvent.eventDetail;
            }
        }

        //告警门
        public string eventTunnelStr(ServiceOperation.Event.Event evt)
        {
            // Picks one door label from the first positive lock field, checked in the order A, B,
            // C, D, S. An event with LockA 0 and LockB 2 is therefore labelled as the inner door,
            // and an event with none set gets an empty prefix.
            string msg = "";
            if (evt.LockA > 0) //外门事件
            {
                msg = "外门—";
            }
            else if (evt.LockB > 0)//内门事件
            {
                msg = "内门—";
            }
            else if (evt.LockC > 0)
            {
                msg = "C门—";
            }
            else if (evt.LockD > 0)
            {
                msg = "D门—";
            }
            else if (evt.LockS > 0)
            {
                msg = "加钞间—";
            }
            return msg;
        }

        /// <summary>
        /// Always reads true for this device type; the setter still passes the value to the base.
        /// </summary>
        public override bool CanLiandongCtl { get { return true; } set { base.CanLiandongCtl = value; } }

        /// <summary>
        /// 报警事件时弹出视频
        /// </summary>
        /// <param name="evt"></param>
        protected override void reportCamera(Event evt)
        {
            //门禁弹视频
            CameraTunnel cameraIndex = evt.sysaniaEvent.getCameraTunnel(device as AccessDevice);
            // The tunnel from the event's lookup against this device is tried first, with the
            // event's stored cameraTunnel as fallback. INVALID from both means no video. A found
            // camera is flagged as an emergency, tagged with the event and given a caption of
            // device name, detail and extra info before ShowCameraEvent publishes it.
            if (cameraIndex == CameraTunnel.INVALID) { cameraIndex = evt.sysaniaEvent.cameraTunnel; }
            if (cameraIndex != CameraTunnel.INVALID)
            {
                CameraBase camera = CameraManagement.Instance.getCameraByDiAndDevTunnel(device, cameraIndex);//获取门禁设备下的摄像头
                if (camera != null)
                {
                    camera.haveEmgency = true;
                    camera.openCameraType = OpenCameraType.报警时启动;
                    camera.tag = evt;
                    camera.Message = string.Format("{0}:{1}", device.deviceName, evt.sysaniaEvent.eventDetail+" "+ evt.sysaniaEvent.addExpandEventInfo(device as AccessDevice, true));
                    EventAggregator.GetEvent<ShowCameraEvent>().Publish(camera);
                }
            }
        }

        /// <summary>
        /// 打开视频监控(点击监控摄像按钮)
        /// </summary>
        protected override void doOpenCamera()
        {
            // With no bound cameras an error is shown, and with one camera it opens directly.
            // Several cameras open a list dialog for the operator to pick from, with delete passed
            // as false.
            List<CameraBase> cameras = CameraManagement.Instance.getCameraListByDevice(device);//获取门禁设备下的摄像头
            if (cameras.Count == 0)
            {
                UserMessageBox.Error("暂无绑定的监控", "错误");
            }
            else if (cameras.Count == 1)
            {
                EventAggregator.GetEvent<ShowCameraEvent>().Publish(cameras[0]);
            }
            else//要选择打开哪个摄像头
            {
                doShowDialog<Controller.ViewModels.ShowCameraListViewModel>(new ParameterOverride("list", cameras), new ParameterOverride("delete", false));
            }
        }

        protected override void doMoreOperation()
        {
            // Opens the remote-control window in remote mode, but only when the device has bound
            // doors. A user without privilege gets no message here.
            if (currentDevice.tunnelList.Count == 0)
            {
                UserMessageBox.Error("暂未绑定门", "错误");
            }
            else
            {
                if (UserVerify.Instance.havePri())
                    doShowWindow<RemoteControlViewModel>(new ParameterOverride("communicationMode"
                  , (int)CommunicationMode.远程控制), new ParameterOverride("device", device));
            }
        }

        protected override void doOpenDoor()
        {
            // Same door and privilege checks as doMoreOperation, but opens the remote open-door
            // window for this device.
            if (currentDevice.tunnelList.Count == 0)
            {
                UserMessageBox.Error("暂未绑定门", "错误");
            }
            else
            {
                if (UserVerify.Instance.havePri())
                    doShowWindow<RemoteOpenDoorViewModel>(new ParameterOverride("device", device));
            }
        }

        protected override void doGangControlOperation()
        {
            // Manual control skips the bound-door check and only needs the user privilege.
            if (UserVerify.Instance.havePri())
            {
                doShowWindow<RemoteControlViewModel>(new ParameterOverride("communicationMode"
                    , (int)CommunicationMode.手动控制), new ParameterOverride("device", device));
            }
        }
    }
}
