/*
 * Defines the tree view's context-menu commands for regions, tunnels and devices. Each command
 * gives its label through Name and sets Enable in doSetEnable from the selected node (CurrentNode)
 * or its bound object (data). In doCmd it opens a dialog or window for the clicked object, or
 * deletes or regroups that object after confirmation. Most doCmd methods check the object's type
 * and ignore any other type. In four of the commands, an exception thrown while computing Enable
 * is rethrown wrapped in SysaniaExceptionNotExit.
 */
using TorriMex.ServiceOperation.Device;
using System.Windows.Controls;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.Controller;
using Unity.Resolution;
using TorriMex.Module.Controller.ViewModels.YK;
using TorriMex.Module.Message;
using System.Reflection;
using TorriMex.ServiceOperation.Region;
using DalsaVo;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Module.Region.ViewModels;
using TorriMex.Module.User;
using UserMessageBox = TorriMex.Module.Message.UserMessageBox;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class AddRootRegion : TreeViewContentMenuBase
    {
        public AddRootRegion()
        {
            ShowIcon = true;
        }

        public override string Name
        {
            get
            {
                return "新增区域组";
            }
        }

        protected override void doSetEnable()
        {
            Enable = true;
        }

        public override void doCmd(object obj)
        {
            // The add-region dialog gets a newly constructed ControllerRegion as its parent, not
            // the clicked object.
            doShowDialog<AddRegionViewModel>(new ParameterOverride("parent", new ControllerRegion()));
        }
    }

    public class AddSubRegion : TreeViewContentMenuBase
    {
        public AddSubRegion()
        {
            ShowIcon = true;
            IconImage = "/TorriMex.Common;Component/Resources/images/City_16.png";
        }

        public override string Name
        {
            get
            {
                return "新增子区域";
            }
        }

        protected override void doSetEnable()
        {
            // Sub-regions can be added only under a region node; every other node type disables
            // the command.
            if (CurrentNode is RegionNodeViewModel)
            {
                Enable = true;
            }
            else
                Enable = false;
        }

        public override void doCmd(object obj)
        {
            // This uses doShowWindow rather than doShowDialog, with the clicked region as the
            // parent.
            if (obj is ControllerRegion)
                doShowWindow<AddRegionViewModel>(new ParameterOverride("parent", obj as ControllerRegion));
        }
    }

    public class ChangeRegionMap : TreeViewContentMenuBase
    {
        public ChangeRegionMap()
        {
            ShowIcon = true;
            IconImage = "/TorriMex.Common;Component/Resources/images/MapEdit16.png";
        }

        public override string Name
        {
            get
            {
                return "更改地图";
            }
        }

        public override void doCmd(object obj)
        {
            if (obj is ControllerRegion)
            {
                // The refresh event is published after doShowDialog returns, with the same region
                // object as its payload.
                doShowDialog<ChangeMapViewModel>(new ParameterOverride("region", obj));
                // The picture map showing this region shows its new map.
                EventAggregator.GetEvent<Events.RefreshMapIconEvent>().Publish(obj);
            }
        }

        protected override void doSetEnable()
        {
            try
            {
                if (CurrentNode is RegionNodeViewModel)
                {
                    Enable = true;
                }
                else
                    Enable = false;
            }
            catch (System.Exception e)
            {
                // The original exception is kept as the inner exception of the wrapper.
                throw new SysaniaExceptionNotExit("参数错误", e);
            }
        }
    }

    public class AcessDevSetting : AcessDevMenuItem
    {
        public override string Name
        {
            get
            {
                return "设备管理";
            }
        }

        public override void doCmd(object obj)
        {
            if (obj is AccessDevice)
            {
                // The FourGAccessDevice test sits inside the AccessDevice test, so such a device
                // gets NewAccessDeviceSettingViewModel and every other AccessDevice gets
                // AccessDeviceSettingViewModel.
                if(obj is FourGAccessDevice)
                {
                    doShowDialog<NewAccessDeviceSettingViewModel>(new ParameterOverride("device", obj));
                }
                else
                    doShowDialog<AccessDeviceSettingViewModel>(new ParameterOverride("device", obj));

            }

        }
    }

    public class ImportData : AcessDevMenuItem
    {
        public override string Name
        {
            get
            {
                return "导入数据";
            }
        }

        public override void doCmd(object obj)
        {
            // Any other object type is ignored, so the import dialog only ever receives an
            // AccessDevice.
            if (obj is AccessDevice)
            {
                doShowDialog<ImportDataViewModel>(new ParameterOverride("device", obj));

            }
        }
    }

    public class DeleteNode : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "删除";
            }
        }

        protected override void doSetEnable()
        {
            try
            {
                // Raised first, so the icon binding is re-read on every enable check, even when an
                // early return follows.
                RaisePropertyChanged("Icon");
                if (this.CurrentNode is RegionNodeViewModel)
                {
                    Enable = true;
                    return;
                }
                // Tunnel nodes are always deletable; the AccessTunnel branch of doCmd asks twice
                // before deleting.
                if (this.CurrentNode is TunnelNodeViewModel)
                {
                    Enable = true;
                    return;
                }

                // Devices are judged from data, not CurrentNode. A device in a region is always
                // deletable, since doCmd then only moves it out. Any other data disables the
                // command.
                if (data is Device)
                {
                    if ((data as Device).region == null)
                    {
                        // A device with no region needs to be offline for more than 30 seconds.
                        // For example, an offLineTime of 10:00:00 checked at 10:00:45 gives 45 s
                        // and enables the command, while a check at 10:00:20 gives 20 s and
                        // disables it; an online device stays disabled.
                        if (!(data as Device).IsOnline && (new System.TimeSpan(System.DateTime.Now.Ticks - (data as Device).offLineTime.Ticks).TotalSeconds > 30))
                            Enable = true;
                        else
                            Enable = false;
                    }
                    else
                    {
                        Enable = true;
                    }
                }
                else
                    Enable = false;
            }
            catch (System.Exception e)
            {
                throw new SysaniaExceptionNotExit("参数错误", e);
            }
        }

        public override void doCmd(object obj)
        {
            if (obj is ControllerRegion)
            {
                var region = obj as ControllerRegion;

                if (UserMessageBox.Confirm(string.Format("确定要删除{0}？", region.regionName), "系统信息"))
                {
                    region.delete();
                }
            }
            else if (obj is Device)
            {
                var controller = obj as Device;
                // A device without a region is deleted outright after two confirmations; a device
                // that still has a region is only detached after one confirmation.
                if (controller.region == null)
                {
                    if (UserMessageBox.Confirm("即将删除该控制器", "系统信息"))
                    {
                        if (UserMessageBox.Confirm("删除该设备将清除该设备所有信息", "系统信息"))
                        {
                            controller.delete();
                        }
                    }
                }
                else
                {
                    if (UserMessageBox.Confirm(string.Format("确定要将{0}移动到未添加控制器组？", controller.deviceName), "系统信息"))
                    {
                        // Passing null as the region moves the device into the group without a
                        // region, which is the case the enable rule above treats more strictly.
                        controller.updateRegion(null);
                    }
                }
            }
            else if (obj is AccessTunnel)
            {
                // Tunnels also need two confirmations; cancelling either one leaves the tunnel
                // untouched.
                if (UserMessageBox.Confirm("即将删除该控通道", "系统信息"))
                {
                    if (UserMessageBox.Confirm("删除该通道将清除该通道所有信息", "系统信息"))
                    {
                        AccessTunnel ac = obj as AccessTunnel;
                        ac.delete();
                    }
                }
            }
        }
    }

    public class Rename : TreeViewContentMenuBase
    {
        public override void doCmd(object obj)
        {
            // The dialog gets the selected tree node, not obj, so it works on the view model, and
            // doSetEnable decides which nodes can reach here.
            doShowDialog<ChangeNameViewModel>(new ParameterOverride("node", CurrentNode));
        }

        public override string Name
        {
            get
            {
                return "重命名";
            }
        }

        protected override void doSetEnable()
        {
            try
            {
                if (CurrentNode is RegionNodeViewModel)
                {
                    Enable = true;
                }
                else if (CurrentNode is DeviceViewModel)
                {
                    var tmp = CurrentNode as DeviceViewModel;

                    // Offline devices cannot be renamed; region nodes always can, and every other
                    // node type is disabled.
                    if (!tmp.device.IsOnline)
                        Enable = false;
                    else
                        Enable = true;
                }
                else
                {
                    Enable = false;
                }
            }
            catch (System.Exception e)
            {
                throw new SysaniaExceptionNotExit("参数错误", e);
            }
        }
    }

    public class DevControl : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return "设备控制";
            }
        }

        public override void doCmd(object obj)
        {
            if (obj is Device)
            {
                // Cabin nodes pick the window by the device's concrete type, checking HY and YK
                // first and using the generic cabin settings for the rest. They skip the privilege
                // check that other nodes need.
                if (CurrentNode is CabinDeviceViewModel)
                {
                    if (obj is HYCabinDevice)
                    {
                        doShowWindow<HYCabinRemoteControlViewModel>(new ParameterOverride("device", obj));
                    }
                    else if (obj is YKCabinDevice)
                    {
                        doShowWindow<YKRemoteControlViewModel>(new ParameterOverride("device", obj));
                    }
                    else
                        doShowWindow<CabinSystemControlSettingViewModel>(new ParameterOverride("device", obj));
                }
                else
                {
                    // Non-cabin control needs havePri to return true, or nothing opens. A node
                    // type missing from the chain below also opens nothing.
                    if (!UserVerify.Instance.havePri())
                        return;

                    if (CurrentNode is CashLockerViewModel)
                        doShowWindow<CashLockerControlSettingViewModel>(new ParameterOverride("device", obj));
                    else if (CurrentNode is SmartLockerViewModel)
                        doShowWindow<SmartLockerControlSettingViewModel>(new ParameterOverride("device", obj));
                    else if (CurrentNode is JLMLockerViewModel)
                        doShowWindow<JLMControlViewModel>(new ParameterOverride("device", obj));
                    else if (CurrentNode is TailSystemViewModel)
                        doShowWindow<TailSystemControlSettingViewModel>(new ParameterOverride("device", obj));
                    else if (CurrentNode is MilaNixCabinDeviceViewModel)
                        doShowWindow<MilaNixCabinControlViewModel>(new ParameterOverride("device", obj));
                    else if (CurrentNode is ICSmartLockerViewModel)
                        doShowWindow<ICSmartControlViewModel>(new ParameterOverride("device", obj));
                }
            }
        }

        protected override void doSetEnable()
        {
            try
            {
                // Offline devices are disabled except MilaNix cabins, which stay controllable;
                // otherwise Enable is left unchanged.
                if (data is Device)
                {
                    if (!(data as Device).IsOnline && !(data is MilaNixCabinDevice))
                    {
                        Enable = false;
                        return;
                    }
                }
                else
                    Enable = false;
            }
            catch (System.Exception e)
            {
                throw new SysaniaExceptionNotExit("参数错误", e);
            }
        }
    }
}
