/*
 * Defines three right-click items for the region tree. For each item, the base class first records
 * the clicked node and checks privilege, then doSetEnable refines the result. doCmd receives the
 * node's data object and decides what to open. Burning voice works either on a region, where it
 * gathers the qualifying cabinets among its children, or on a single cabinet. The other two items
 * open views for one access device. Values reach the opened view models through Unity
 * ParameterOverride, which matches them by constructor parameter name.
 */
using System;
using System.Collections.Generic;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Common.Menu;
using TorriMex.ServiceOperation.Device;
using Unity.Resolution;
using TorriMex.ServiceOperation.Region;
using DalsaVo;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// 烧写语音(树形菜单)
    /// </summary>
    public class BurningVoice : TreeViewContentMenuBase
    {
        public override string Name
        {
            get { return "烧录语音"; }
        }
        /// <summary>
        /// The region branch reads the children of CurrentNode, not obj, so it relies on setEnable
        /// having stored the clicked node first; if CurrentNode is null the dialog still opens,
        /// with an empty list.
        /// </summary>
        public override void doCmd(object obj)
        {
            List<CabinDevice> list = new List<CabinDevice>();
            if (obj is ControllerRegion)
            {
                if (CurrentNode != null)
                {
                    foreach (TreeViewModel item in CurrentNode.Children)
                    {
                        if (item is CabinDeviceViewModel)
                        {
                            CabinDevice dev = item.data as CabinDevice;
                            // Region burning includes only child cabinets that are online, not of
                            // the new version and of the Sysania type.
                            if (dev != null && dev.IsOnline && !dev.NewVersion && dev.SysaniaDevice)
                                list.Add(dev);
                        }
                    }
                }
                // "type" and "deviceList" must match the BurningVoiceViewModel constructor
                // parameter names, or Unity will not apply these overrides.
                doShowDialog<BurningVoiceViewModel>(new ParameterOverride("type", Controller.ViewModels.BurningType.Region), new ParameterOverride("deviceList", list));
            }
            else if (obj is CabinDevice)
            {
                list.Add(obj as CabinDevice);
              
                    // A single cabinet is opened only when it is not the new version; its online
                    // state and Sysania type are checked only in doSetEnable.
                    if (!(obj as CabinDevice).NewVersion)
                    doShowWindow<BurningVoiceViewModel>(new ParameterOverride("type", Controller.ViewModels.BurningType.Controller),new ParameterOverride("deviceList", list));
            }
        }
        /// <summary>
        /// 根据当前选中树形节点设置菜单状态
        /// </summary>
        protected override void doSetEnable()
        {
            try
            {
                // Starting disabled leaves the item off for any other node, including offline or
                // non-Sysania cabinets; a region node is enabled even when none of its cabinets
                // qualify.
                Enable = false;
                if (CurrentNode is CabinDeviceViewModel)
                {
                    CabinDeviceViewModel nd = CurrentNode as CabinDeviceViewModel;
                    if (nd.device.IsOnline && !nd.device.NewVersion && nd.device.SysaniaDevice)
                        Enable = true;
                }
                else if (CurrentNode is RegionNodeViewModel)
                {
                    Enable = true;
                }
              
            }
            catch (Exception ex) { throw new SysaniaExceptionNotExit("参数错误", ex); }
        }

    }
    /// <summary>
    /// 刷新控制器授权
    /// </summary>
    public class RefreshDevicePrivilege : AcessDevMenuItem
    {
        public override string Name
        {
            get { return "刷新控制器权限"; }
        }
        /// <summary>
        /// Enabled only for an access device node whose device is a FourGAccessDevice; any
        /// exception while inspecting the node is rethrown wrapped, with the original kept as the
        /// inner exception.
        /// </summary>
        protected override void doSetEnable()
        {
            try
            {
                base.Enable = false;

                if (CurrentNode is AccessDeviceViewModel)
                {
                    AccessDeviceViewModel nd = CurrentNode as AccessDeviceViewModel;

                    if (nd.device is ServiceOperation.Device.FourGAccessDevice)
                    {
                        base.Enable = true;
                        return;
                    }

                }
            }
            catch (Exception ex) { throw new SysaniaExceptionNotExit("参数错误", ex); }
        }

        public override void doCmd(object obj)
        {
            if (obj is AccessDevice)
            {
                AccessDevice device = obj as AccessDevice;
                if(device!=null)
                {
                    this.doShowDialog<DownloadAccessDataViewModel>(new ParameterOverride("device", device));
                }

            }
        }
    }
    /// <summary>
    /// 复制控制器数据
    /// </summary>
    public class CopyDeviceData : AcessDevMenuItem
    {
        public override string Name
        {
            get { return "复制控制器数据"; }
        }
        /// <summary>
        /// There is no doSetEnable override here, so the enable state comes from AcessDevMenuItem;
        /// obj is passed on as "device" only when it is an AccessDevice.
        /// </summary>
        public override void doCmd(object obj)
        {
            if (obj is AccessDevice)
            {
                doShowWindow<CopyDeviceDataViewModel>(new ParameterOverride("device", obj));
            }
        }
    }
}
