/*
 * Adapts the event-driven device view model to cabin devices. Cabin open and close events set the
 * device's current status after the base update. Alarms pop up the camera on tunnel 1, and the
 * door buttons send open or close cabin commands with a success or failure box. The
 * more-operations window depends on the concrete cabin device type.
 */
using System;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.Controller.ViewModels.YK;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using Unity.Resolution;
using TorriMex.Module.Message;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class CabinDeviceWithEvent : DeviceWithEvent
    {
        public CabinDeviceWithEvent(CabinDevice dev)
            : base(dev)
        {
        }
        /// <summary>
        /// Unlike other device types, the camera is always looked up on tunnel 1, with no per-alarm
        /// tunnel lookup. If no camera is bound there, the alarm shows no video.
        /// </summary>
        protected override void reportCamera(Event evt)
        {
            //先得到选配的摄像机
            CameraBase camera = CameraManagement.Instance.getCameraByDiAndDevTunnel(device, CameraTunnel.Tunnel1);
            if (camera != null)
            {
                camera.Message = String.Format("{0}:{1}", device.deviceName, evt.sysaniaEvent.eventDetail);
                camera.haveEmgency = true;
                camera.openCameraType = OpenCameraType.Emergency;
                camera.tag = evt;
                EventAggregator.GetEvent<ShowCameraEvent>().Publish(camera);
            }
        }
        /// <summary>
        /// The ID is read before the base call. The base update runs first, so the cabin status set
        /// below wins for IDs 0x0011, 0x0012 (open) and 0x0010 (closed). Other IDs keep whatever
        /// the base set.
        /// </summary>
        protected override void refreshStatus(ServiceOperation.Event.Event evt)
        {
            int eventID = evt.sysaniaEvent.eventID;
            base.refreshStatus(evt);
            if (eventID == 0x0011 || eventID == 0x0012)
                device.currentStatus = DeviceCurrentStatus.CabinHaveOpen;
            else if (eventID == 0x0010)
                device.currentStatus = DeviceCurrentStatus.CabinHaveClose;
        }

        /// <summary>
        /// Remote control is always offered for cabins, whatever the concrete type.
        /// </summary>
        public override bool CanRemote
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The return value of sendRemoteCommand alone decides which message box the user sees.
        /// </summary>
        protected override void doCloseDoor()
        {
            if (device.sendRemoteCommand(RemoteControlType.CloseCabinDoor))
                UserMessageBox.Info("命令发送成功", "系统信息");
            else
                UserMessageBox.Error("命令发送失败", "错误");
        }

        /// <summary>
        /// The camera is found through the cabin device itself, not a tunnel, and a missing one
        /// gives an error box.
        /// </summary>
        protected override void doOpenCamera()
        {
            CameraBase camera = CameraManagement.Instance.getCameraByCabinDevice(device as CabinDevice);
            if (camera != null)
            {
                EventAggregator.GetEvent<ShowCameraEvent>().Publish(camera);
            }
            else
            {
                UserMessageBox.Error("暂无绑定的监控", "错误");
            }
        }
        /// <summary>
        /// The type checks run in order and the first match wins; any other cabin type gets the
        /// generic settings window.
        /// </summary>
        protected override void doMoreOperation()
        {
            if (device is HYCabinDevice)
            {
                doShowWindow<HYCabinRemoteControlViewModel>(new ParameterOverride("device", device));
            }
            else if(device is YKCabinDevice)
            {
                doShowWindow<YKRemoteControlViewModel>(new ParameterOverride("device", device));
            }
            else
                doShowWindow<CabinSystemControlSettingViewModel>(new ParameterOverride("device", device));
        }
        protected override void doOpenDoor()
        {
            if (device.sendRemoteCommand(RemoteControlType.OpenCabinDoor))
                UserMessageBox.Info("命令发送成功", "系统信息");
            else
                UserMessageBox.Error("命令发送失败", "错误");
        }
    }
}
