/*
 * Context-menu commands for controller nodes: firmware upgrade, expanded-output control and a
 * call. Each doSetEnable first clears Enable. It then sets Enable only when the current node is a
 * CabinDeviceViewModel whose device is online and has NewVersion set; UpgradeFireware also enables
 * for any RegionNodeViewModel. Exceptions raised while deciding are wrapped in
 * SysaniaExceptionNotExit.
 */
using DalsaVo;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.MainFrame.Events;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using Unity.Resolution;
using System;
using System.Collections.Generic;

namespace TorriMex.Module.MainFrame.ViewModels
{
    // 固件升级
    public class UpgradeFireware : TreeViewContentMenuBase
    {
        public override string Name
        {
            get { return "固件升级"; }
        }
        public override void doCmd(object obj)
        {
            var list = new List<CabinDevice>();
            // For a region, the devices are taken from CurrentNode's children rather than from
            // obj. Only CabinDeviceViewModel children whose data is an online CabinDevice with
            // NewVersion set are collected.
            if (obj is ControllerRegion)
            {
                if (CurrentNode != null)
                {
                    foreach (var item in CurrentNode.Children)
                    {
                        if (item is CabinDeviceViewModel)
                        {
                            CabinDevice cab = (item.data as CabinDevice);
                            if (cab != null && cab.IsOnline && cab.NewVersion)
                            {
                                list.Add(cab);
                            }
                        }
                    }
                }

                // The region dialog opens even when no child qualifies, so deviceList may be
                // empty.
                doShowDialog<UpgradeFirmwareViewModel>(new ParameterOverride("type", BurningType.AllSystemByRegion),
                    new ParameterOverride("deviceList", list));

            }
            else if (obj is CabinDevice)
            {
                list.Add(obj as CabinDevice);
                // A single device goes further only when NewVersion is set; doSetEnable supplies
                // the online check. This path opens a window, whereas the region path opens a
                // dialog.
                if ((obj as CabinDevice).NewVersion)
                {
                    doShowWindow<UpgradeFirmwareViewModel>(new ParameterOverride("type", BurningType.AllSystemBySingle),
                    new ParameterOverride("deviceList", list));
                }

            }


        }

        protected override void doSetEnable()
        {
            try
            {
                Enable = false;
                if (CurrentNode is CabinDeviceViewModel)
                {
                    CabinDeviceViewModel tmp = CurrentNode as CabinDeviceViewModel;
                    if (tmp.device.IsOnline && tmp.device.NewVersion)
                    {
                        Enable = true;
                    }
                }
                else if (CurrentNode is RegionNodeViewModel)
                {
                    // A region node is enabled regardless of its children, so the upgrade list may
                    // turn out empty.
                    Enable = true;
                }
            }
            catch (Exception e)
            {
                throw new DalsaVo.SysaniaExceptionNotExit("参数错误", e);
            }
        }
    }

    // 扩展输出控制
    public class ExpandControl : TreeViewContentMenuBase
    {
        public override string Name
        {
            get { return "扩展输出控制"; }
        }
        public override void doCmd(object obj)
        {
            // obj is forwarded without a type check. Enablement limits the item to online
            // CabinDeviceViewModel nodes with NewVersion set.
            doShowWindow<CabinExpandControlViewModel>(new ParameterOverride("device", obj));
        }

        protected override void doSetEnable()
        {
            try
            {
                Enable = false;
                if (CurrentNode is CabinDeviceViewModel)
                {
                    CabinDeviceViewModel tmp = CurrentNode as CabinDeviceViewModel;
                    if (tmp.device.IsOnline && tmp.device.NewVersion)
                    {
                        Enable = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new DalsaVo.SysaniaExceptionNotExit("参数错误", e);
            }
        }
    }

    //呼叫按钮进入通话界面
    public class SipCall : TreeViewContentMenuBase
    {
        public override string Name
        {
            get { return "呼叫"; }
        }
        public override void doCmd(object obj)
        {
            // Only a CabinDevice raises SipCallEvent; any other object is ignored.
            if (obj is CabinDevice)
                EventAggregator.GetEvent<SipCallEvent>().Publish(obj as CabinDevice);
        }

        protected override void doSetEnable()
        {
            try
            {
                Enable = false;
                if (CurrentNode is CabinDeviceViewModel)
                {
                    CabinDeviceViewModel tmp = CurrentNode as CabinDeviceViewModel;
                    // The call is offered only for controllers that are online and have NewVersion
                    // set, as with expanded-output control.
                    if (tmp.device.IsOnline && tmp.device.NewVersion)
                    {
                        Enable = true;
                    }
                }
            }
            catch (Exception e)
            {
                throw new DalsaVo.SysaniaExceptionNotExit("参数错误", e);
            }
        }
    }
}
