/*
 * Adds access-device behaviour to the event-driven device view model. Each incoming event goes
 * through the base handling first; then, for a few event IDs whose EnvironmentInfo switch is on,
 * it triggers a report or a third remote output. The same ID and switch checks, with a ten-minute
 * freshness limit, are reused to scan the events not yet handled. Alarm handling and button
 * actions open cameras, camera lists or remote-control windows.
 */
using Unity.Resolution;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.User;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using DalsaVo;
using TorriMex.Basic;
using System;
using TorriMex.Module.Message;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class AccessDeviceWithEvent : DeviceWithEvent
    {
        public AccessDeviceWithEvent(AccessDevice dev)
            : base(dev)
        {
            _remoteControlVisible = false;
        }

        /// <summary>
        /// The base status update always runs before the low byte of the event ID is examined.
        /// </summary>
        protected override void refreshStatus(Event evt)
        {
            base.refreshStatus(evt);
			
            // Masking with 0xff keeps only the lowest byte of the ID as the command code.
            byte cmd = (byte)(evt.sysaniaEvent.eventID & 0xff);
            if (cmd == 0x83)
            {
            }
        }

        /// <summary>
        /// The base result is returned unchanged, even if the extra output handling below throws.
        /// </summary>
        public override bool addEvent(Event evt)
        {
            bool ret = base.addEvent(evt);
            try
            {
                // Only event 4227 leads to a report, and only when the Access0x83 switch is set;
                // it has no age limit.
                if (evt.sysaniaEvent.eventID == 4227 && EnvironmentInfo.Access0x83)
                    reportAccessX83(evt);
                // The age is now minus the event time, so an event stamped 12 minutes ago gives 12
                // and sends nothing. A time stamped in the future gives a negative age, which
                // still passes.
                if (evt.sysaniaEvent.eventID == 4380 && EnvironmentInfo.Cash111COutput &&
                    (new TimeSpan(DateTime.Now.Ticks - evt.eventTime.Ticks)).TotalMinutes < 10)
                {
                    // Each of the three ID and switch pairs ends in the same third output, and a
                    // missing accessDevice just skips it.
                    if (accessDevice != null)
                        accessDevice.sendRemoteOutPut3();
                }
                if (evt.sysaniaEvent.eventID == 4124 && EnvironmentInfo.Access101COutput &&
                    (new TimeSpan(DateTime.Now.Ticks - evt.eventTime.Ticks)).TotalMinutes < 10)
                {
                    if (accessDevice != null)
                        accessDevice.sendRemoteOutPut3();
                }
                if (evt.sysaniaEvent.eventID == 4320 && EnvironmentInfo.Cash10e0Output &&
                    (new TimeSpan(DateTime.Now.Ticks - evt.eventTime.Ticks)).TotalMinutes < 10)
                {
                    if (accessDevice != null)
                        accessDevice.sendRemoteOutPut3();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so one bad event does not stop the caller
                // from adding the next.
                Logger.Exception(ex);
            }
            return ret;
        }

        /// <summary>
        /// Returns true at the first unhandled event that meets the same ID, switch and ten-minute
        /// rules as the output branches of addEvent. It returns false for an empty collection.
        /// </summary>
        public bool haveCashCEvent()
        {
            foreach (var item in unhandledEvent.Values)
            {
                if (((EnvironmentInfo.Cash111COutput && item.sysaniaEvent.eventID == 4380) ||
                    (EnvironmentInfo.Access101COutput && item.sysaniaEvent.eventID == 4124)||
                    (EnvironmentInfo.Cash10e0Output && item.sysaniaEvent.eventID == 4320)) &&
                    (new TimeSpan(DateTime.Now.Ticks - item.eventTime.Ticks)).TotalMinutes<10)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The tunnel bound to this alarm type for this device comes first, and the event's own
        /// tunnel is the fallback. If both are None, or no camera matches, nothing is published.
        /// </summary>
        protected override void reportCamera(Event evt)
        {
            //先找到绑定在这种报警上的摄像头通道
            CameraTunnel cameraTunnel = evt.sysaniaEvent.getCameraTunnel(device as AccessDevice);
            if (cameraTunnel == CameraTunnel.None)
            {
                cameraTunnel = evt.sysaniaEvent.cameraTunnel;
            }
            if (cameraTunnel != CameraTunnel.None)
            {
                CameraBase camera = CameraManagement.Instance.getCameraByDiAndDevTunnel(device, cameraTunnel);
                if (camera != null)
                {
                    camera.haveEmgency = true;
                    camera.openCameraType = OpenCameraType.Emergency;
                    camera.tag = evt;
                    // Message is formed as "deviceName:detail expandInfo", with the extended info
                    // built for this access device.
                    camera.Message = String.Format("{0}:{1}", device.deviceName, evt.sysaniaEvent.eventDetail + " " + evt.sysaniaEvent.addExpandEventInfo(device as AccessDevice, true));
                    EventAggregator.GetEvent<ShowCameraEvent>().Publish(camera);

                }
            }
        }
        /// <summary>
        /// No bound camera shows an error box, one camera opens directly, and two or more open a
        /// list dialog with deletion turned off.
        /// </summary>
        protected override void doOpenCamera()
        {
            var list = CameraManagement.Instance.getCameraListByDevice(device);
            if (list.Count == 0)
            {
                UserMessageBox.Error("暂无绑定的监控", "错误");
                return;
            }

            if (list.Count == 1)
            {
                EventAggregator.GetEvent<ShowCameraEvent>().Publish(list[0]);
                return;
            }

            doShowDialog<ShowCameraListViewModel>(new ParameterOverride("list", list), new ParameterOverride("delete", false));
        }
        /// <summary>
        /// Without the privilege check passing, these buttons do nothing and show no message.
        /// </summary>
        protected override void doMoreOperation()
        {
            if (UserVerify.Instance.havePri())
                doShowWindow<AccessDeviceRemoteControlViewModel>(new ParameterOverride("device", device));
        }
        protected override void doOpenDoor()
        {
            if (UserVerify.Instance.havePri())
                doShowWindow<AccessDeviceRemoteOpenDoorViewModel>(new ParameterOverride("device", device));
        }
    }
}
