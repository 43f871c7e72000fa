/*
 * Context-menu commands for controller and camera tree nodes. Each class supplies a caption
 * through Name, and its doCmd checks the clicked object's runtime type before opening a dialog or
 * window, sending a device command or publishing an event. The controller commands feed
 * AddMilaNixCabinViewModel; its add and sub flags choose between creating a top-level controller,
 * creating a cascaded one and renaming. The camera commands look up bindings through
 * CameraManagement.Instance: a CabinDevice has a single camera lookup, while an AccessDevice has a
 * camera list keyed by channel. Apart from AddMilaNixCabinDevice, each command does nothing for
 * objects of other types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorriMex.ServiceOperation.Region;
using TorriMex.ServiceOperation.Device;
using Unity.Resolution;
using DalsaVo;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.Charts.ViewModels;
using TorriMex.Common.Events.Application;
using TorriMex.ServiceOperation.Camera;
using TorriMex.Module.MainFrame.Events;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// 新辰控制器管理
    /// </summary>
    public class AddMilaNixCabinDevice : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "新增新辰控制器";
            }
        }
        public override void doCmd(object obj)
        {
            // region stays null when obj is neither a Device nor a ControllerRegion, but the
            // dialog still opens with a region-less device.
            ControllerRegion region = null;
            if (obj is Device)
            {
                Device dev = obj as Device;
                // When invoked on an existing device, the new controller is placed in that
                // device's region.
                region = dev.region;
            }
            else if (obj is ControllerRegion)
            {
                region = obj as ControllerRegion;
            }
            MilaNixCabinDevice device = new MilaNixCabinDevice();
            device.region = region;
            // A fresh MilaNixCabinDevice with add=true and sub=false asks the dialog to create a
            // new top-level controller.
            doShowDialog<AddMilaNixCabinViewModel>( new ParameterOverride("device", device), new ParameterOverride("add", true), new ParameterOverride("sub", false));
        }
    }
    public class EditMilaNixCabinDevice : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "重命名";
            }
        }
        public override void doCmd(object obj)
        {
            if (obj is MilaNixCabinDevice)
            {
                // add=false edits the existing device in place; anything other than
                // MilaNixCabinDevice does nothing.
                doShowDialog<AddMilaNixCabinViewModel>(new ParameterOverride("device", obj as MilaNixCabinDevice), new ParameterOverride("add", false), new ParameterOverride("sub", false));
            }
        }
    }
    /// <summary>
    /// 新辰控制器同步时间，发命令就可以同步了
    /// </summary>
    public class MilaNixSyncTime : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "同步时间";
            }
        }
        public override void doCmd(object obj)
        {
            // The as-cast yields null for any other type, which makes the command a no-op.
            MilaNixCabinDevice device = obj as MilaNixCabinDevice;
            if (device != null)
            {
                CmdInfo cmd = new CmdInfo();
                cmd.device = device;
                cmd.cmdType = CmdType.OPERATOR;
                // parm1 carries the remote-control code narrowed to a byte, alongside the OPERATOR
                // command type.
                cmd.parm1 = (byte)RemoteControlType.MilaNixSyncTime;
                // The boolean from excuteCmd only selects which info message is shown.
                if (cmd.excuteCmd())
                {
                    UserMessageBox.Info("时间同步请求发送成功", "系统信息");
                }
                else
                { UserMessageBox.Info("时间同步请求发送失败", "系统信息"); }
            }
        }
    }
    /// <summary>
    /// 新辰控制器获取状态量
    /// </summary>
    public class MilaNixGetStatus : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "获取状态";
            }
        }
        public override void doCmd(object obj)
        {
            MilaNixCabinDevice device = obj as MilaNixCabinDevice;
            if (device != null)
            {
                doShowDialog<MilaNixCabinStatusViewModel>(new ParameterOverride("device", device));
            }
        }
    }
    /// <summary>
    /// 新辰控制器获取事件
    /// </summary>
    public class MilaNixGetEventList : TreeViewContentMenuBase
    {
        public override string Name
        {
            get { return "获取事件"; }
        }
        public override void doCmd(object obj)
        {
            MilaNixCabinDevice device = obj as MilaNixCabinDevice;
            if (device != null)
            {
                // obj is passed rather than device, but both refer to the same instance once the
                // null check has passed.
                doShowWindow<MilaNixEventListViewModel>(new ParameterOverride("device", obj));
            }
        }
    }
    /// <summary>
    /// 新辰控制器级联新增
    /// </summary>
    public class AddMilaNixSubCabinDevice : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "新增级联控制器";
            }
        }
        public override void doCmd(object obj)
        {
            if (obj is Device)
            {
                Device dev = obj as Device;
                // Unlike AddMilaNixCabinDevice, no new object is built here: the clicked device
                // itself is passed, with add and sub both true.
                doShowDialog<AddMilaNixCabinViewModel>(new ParameterOverride("device", dev), new ParameterOverride("add", true), new ParameterOverride("sub", true));
            }
        }
    }

    /// <summary>
    /// Opens the camera bound to a controller or access device, or reports that none is bound.
    /// </summary>
    public class ShowCamera : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "打开监控";
            }
        }
        public override void doCmd(object obj)
        {
            if (obj is Device)
            {
                if (obj is CabinDevice)
                {
                    // A CabinDevice has one camera lookup, so the result is either published
                    // directly or reported as missing.
                    CameraBase camera = CameraManagement.Instance.getCameraByCabinDevice(obj as CabinDevice);
                    if (camera != null)
                    {
                        EventAggregator.GetEvent<ShowCameraEvent>().Publish(camera);
                    }
                    else
                    {
                        UserMessageBox.Error("暂无绑定的监控", "错误");
                    }
                }
                else if (obj is AccessDevice)
                {
                    List<CameraBase> list = CameraManagement.Instance.getCameraListByDevice(obj as Device);
                    if (list.Count == 0)
                    {
                        UserMessageBox.Error("暂无绑定的监控", "错误");
                    }
                    else
                    {
                        // With exactly one camera, the camera is published straight away. With,
                        // say, three cameras, the list dialog opens with delete=false so the user
                        // can pick one.
                        if (list.Count == 1)
                        {
                            EventAggregator.GetEvent<ShowCameraEvent>().Publish(list[0]);
                        }
                        else
                        {
                            doShowDialog<ShowCameraListViewModel>(new ParameterOverride("list", list), new ParameterOverride("delete", false));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the add-camera dialog offering only the channels of the device that are not yet bound.
    /// </summary>
    public class AddCamera : TreeViewContentMenuBase
    {
        public AddCamera() : base()
        {
        }

        public override string Name
        {
            get { return "新增监控"; }
        }
        public override void doCmd(object obj)
        {
            List<string> list = new List<string>();
            // A cabin device can hold only the host-camera channel, so an existing binding blocks
            // adding another.
            if (obj is CabinDevice)
            {
                if (CameraManagement.Instance.getCameraByCabinDevice(obj as CabinDevice) != null)
                {
                    UserMessageBox.Info("已经关联监控", "系统信息");
                }
                else
                {
                    list.Add(CameraTunnel.主机监控.GetName());
                    // clist maps the same channel names back to CameraTunnel values through
                    // EnumToString.GetValue, so list and clist hold the same channels in the same
                    // order.
                    doShowDialog<AddCameraViewModel>(new ParameterOverride("dev", obj), new ParameterOverride("list", list), new ParameterOverride("add", true),
                        new ParameterOverride("camera", new IPCamera(obj as Device)), new ParameterOverride("clist", list.ConvertAll(n => (CameraTunnel)EnumToString.GetValue(typeof(CameraTunnel), n))));
                }
            }
            else if (obj is AccessDevice)
            {
                List<CameraBase> l = CameraManagement.Instance.getCameraListByDevice(obj as Device);
                list.Add(CameraTunnel.门禁监控.GetName());
                list.Add(CameraTunnel.通道1.GetName());
                list.Add(CameraTunnel.通道2.GetName());
                list.Add(CameraTunnel.通道3.GetName());
                list.Add(CameraTunnel.通道4.GetName());
                list.Add(CameraTunnel.手机.GetName());
                list.Add(CameraTunnel.手机2.GetName());
                // The comparison is by count. When all seven channel names are matched by bound
                // cameras, nothing is left to offer.
                if (l.Count == list.Count)
                {
                    UserMessageBox.Info("已经关联监控", "系统信息");
                }
                else
                {
                    // Names of channels that are already bound are removed. For example, with
                    // cameras on 门禁监控 and 通道1, the dialog offers the remaining five.
                    foreach (var tmp in l)
                    {
                        if (list.Contains(tmp.DeviceTunnel.GetName()))
                        {
                            list.Remove(tmp.DeviceTunnel.GetName());
                        }
                    }
                    doShowDialog<AddCameraViewModel>(new ParameterOverride("dev", obj), new ParameterOverride("list", list), new ParameterOverride("add", true),
                        new ParameterOverride("camera", new IPCamera(obj as Device)), new ParameterOverride("clist", list.ConvertAll(n => (CameraTunnel)EnumToString.GetValue(typeof(CameraTunnel), n))));
                }
            }

        }

        
    }

    public class CameraOperation : TreeViewContentMenuBase
    {
        public CameraOperation()
            : base()
        {
        }

        public override string Name
        {
            get { return "监控管理"; }
        }
        /// <summary>
        /// A Device opens the device camera window. An AccessTunnel opens the per-tunnel camera
        /// window instead.
        /// </summary>
        public override void doCmd(object obj)
        {
            if (obj is Device)
            {
                doShowWindow<CameraViewModel>(
                       new ParameterOverride("dev", obj as Device));
            }
            else if (obj is ServiceOperation.NewAccess.Model.AccessTunnel)
            {
                doShowWindow<TunnelCameraViewModel>(
                      new ParameterOverride("dev", obj as ServiceOperation.NewAccess.Model.AccessTunnel));
            }
        }
    }

    public class DeleteCamera : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "删除监控";
            }
        }
        /// <summary>
        /// Cabin bindings are deleted directly after confirmation, while access-device bindings are
        /// removed through the list dialog opened with delete=true.
        /// </summary>
        public override void doCmd(object obj)
        {
            if (obj is CabinDevice)
            {
                if (UserMessageBox.Confirm("确定要删除关联的监控吗？", "系统信息"))
                {
                    // Only a failed delete produces a message; success is silent.
                    if (!CameraManagement.Instance.deleteCabinCamera(obj as CabinDevice))
                    {
                        UserMessageBox.Error("删除失败", "错误");
                    }
                }
            }
            else if (obj is AccessDevice)
            {
                // An empty list means there is nothing to delete, so an error is shown instead of
                // the dialog.
                List<CameraBase> list = CameraManagement.Instance.getCameraListByDevice(obj as Device);
                if (list.Count == 0)
                {
                    UserMessageBox.Error("暂无绑定的监控", "错误");
                }
                else
                {
                    doShowDialog<ShowCameraListViewModel>(new ParameterOverride("list", list), new ParameterOverride("delete", true));
                }
            }
        }
    }
}
