/*
 * Implements the context-menu entries for access devices and cabinet controllers. Each class
 * supplies a caption through Name, decides in doSetEnable whether the entry is clickable for the
 * selected tree node, and in doCmd opens a dialog or window for the clicked object, passing values
 * by constructor parameter name. The access-device entries share a base whose rule is "the node is
 * an access device and it is online"; the concrete entries tighten it to online FourGAccessDevice
 * devices. The voice-burning and LED entries collect either one cabinet device or the qualifying
 * cabinet children of a region node, and tag the request BurningOne or BurningAutomatic. Other
 * entries add a controller under a region, edit maintenance information, open an IP phone window
 * or start a ping.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Common;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using Unity.Resolution;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Base for the access-device entries. The subclasses in this file each override doSetEnable
    /// with the stricter FourGAccessDevice rule.
    /// </summary>
    public abstract  class AcessDevMenuItem : TreeViewContentMenuBase
    { 
        public AcessDevMenuItem()
        { 
        
        }
        protected override void doSetEnable()
        {
            try
            {
                // Enabled only for an AccessDeviceViewModel node whose device is online; every
                // other node type disables the entry.
                if (CurrentNode is AccessDeviceViewModel)
                {
                    AccessDeviceViewModel accessDeviceViewModel = CurrentNode as AccessDeviceViewModel;
                    if (!accessDeviceViewModel.device.IsOnline)
                        Enable = false;
                    else Enable = true;
                }
                else
                {
                    Enable = false;
                }
           

            }
            catch (Exception ex)
            {
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        }
    }

    public class AcessSepcialCombo : AcessDevMenuItem
    {
        public override string Name
        {
            get
            {
                return NodeMenuNames.SepcialCombo;
            }
        }
        protected override void doSetEnable()
        {
            try
            {
                // Starts disabled, so a non-access node, an offline device or a device that is not
                // a FourGAccessDevice all leave the entry off.
                Enable = false;
                if (CurrentNode is AccessDeviceViewModel)
                {
                    AccessDeviceViewModel accessDeviceViewModel = CurrentNode as AccessDeviceViewModel;
                    if (accessDeviceViewModel.device.IsOnline && accessDeviceViewModel.device is FourGAccessDevice)
                    {
                        Enable = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        }
          public override void doCmd(object obj)
        {
            // For any object other than a FourGAccessDevice, doCmd does nothing. The dialog gets
            // the device and isSingle=false, which is what separates this entry from
            // AcessSepcialSingle.
            if (obj is AccessDevice )
            {
                if (obj is FourGAccessDevice)
                { 
                    doShowDialog<AccessSepcialSettingViewModel>(new ParameterOverride("device", obj), new ParameterOverride("isSingle", false));
                }
            }
        }
    }

    public class AccessValid : AcessDevMenuItem
    {
        public override string Name
        {
            get
            {
                return NodeMenuNames.SettingAccessValid;
            }
        }
        protected override void doSetEnable()
        {
            try
            {
                Enable = false;
                if (CurrentNode is AccessDeviceViewModel)
                {
                    AccessDeviceViewModel accessDeviceViewModel = CurrentNode as AccessDeviceViewModel;
                    if (accessDeviceViewModel.device.IsOnline && accessDeviceViewModel.device is FourGAccessDevice)
                    {
                        Enable = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        } 
        public override void doCmd(object obj)
        {
            if (obj is AccessDevice )
            {
                if (obj is FourGAccessDevice)
                {
                	// AccessValidViewModel takes a list under the parameter name "devices", so the
                	// single selected device is wrapped in a one-element list.
                	List<FourGAccessDevice> list = new List<FourGAccessDevice>();
	                list.Add(obj as FourGAccessDevice);
	                doShowDialog<AccessValidViewModel>(new ParameterOverride("devices", list));
                }
            }
        }

    }

    public class AcessSepcialSingle : AcessDevMenuItem
    {
        public override string Name
        {
            get
            {
                return NodeMenuNames.SpecialSingle;
            }
        }
        protected override void doSetEnable()
        {
            try
            {
                Enable = false;
                if (CurrentNode is AccessDeviceViewModel)
                {
                    AccessDeviceViewModel accessDeviceViewModel = CurrentNode as AccessDeviceViewModel;
                    if (accessDeviceViewModel.device.IsOnline && accessDeviceViewModel.device is FourGAccessDevice)
                    {

                        Enable = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        }
        public override void doCmd(object obj)
        {
            if (obj is AccessDevice)
            {
                if (obj is FourGAccessDevice)
                {
                    // Opens the same dialog as the combination entry, but with isSingle=true.
                    doShowDialog<AccessSepcialSettingViewModel>(new ParameterOverride("device", obj), new ParameterOverride("isSingle", true));
                }
            }
        }
    }

    public class AcessGroupSetting : AcessDevMenuItem
    {
        public override string Name
        {
            get
            {
                return NodeMenuNames.GroupSetting;
            }
        }
        protected override void doSetEnable()
        {
            try
            {
                // Same enable rule as the other FourGAccessDevice entries: the device must be
                // online and of that type.
                Enable = false ;
                if (CurrentNode is AccessDeviceViewModel)
                {
                    AccessDeviceViewModel accessDeviceViewModel = CurrentNode as AccessDeviceViewModel;
                    if (accessDeviceViewModel.device.IsOnline && accessDeviceViewModel.device is FourGAccessDevice)
                    {
                        Enable = true;
                    }
                }


            }
            catch (Exception ex)
            {
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        }
        public override void doCmd(object obj)
        {
            if (obj is AccessDevice )
            { if (obj is FourGAccessDevice)
                {
                    doShowDialog<AccessGroupSettingViewModel>(new ParameterOverride("device", obj));
                }
            }
        }
    }
    public class AddHYCabinDevice : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return NodeMenuNames.AddDevice;
            }
        }

        public override void doCmd(object obj)
        {
            // The region for the new controller comes from the clicked device's region or from the
            // clicked region itself. For any other object it stays null, and the dialog still
            // opens with a device that has no region.
            ControllerRegion region=null;
            if (obj is Device)
            {
                Device device = obj as Device;
                region=device.region;
            }
            else if (obj is ControllerRegion)
            {
                region = obj as ControllerRegion;
            }
            // Only a blank Device with its region set is passed, and AddControllerViewModel
            // receives it under "device".
            var newDevice = new Device();
            newDevice.region = region;
            doShowDialog<AddControllerViewModel>(new ParameterOverride("device", newDevice));
        }
    }

    public class BurningNewVoice : TreeViewContentMenuBase
    {
        #region Constructors

        #endregion

        #region Properties

        public override string Name
        {
            get { return NodeMenuNames.BurningNewVoice; }
        }

        #endregion

        #region Methods

        public override void doCmd(object obj)
        {
            List<CabinDevice> devices = new List<CabinDevice>();

            // For a region, only direct child cabinet nodes that are online, new-version and
            // Sysania devices are collected; the dialog opens even if the list is empty.
            if (obj is ControllerRegion)
            {
                if (CurrentNode != null)
                {
                    foreach (TreeViewModel childNode in CurrentNode.Children)
                    {
                        if (childNode is CabinDeviceViewModel)
                        {
                            var device = childNode.data as CabinDevice;
                            if (device != null && device.IsOnline && device.NewVersion && device.SysaniaDevice)
                                devices.Add(device);
                        }
                    }
                }

                doShowDialog<BurningNewVoiceViewModel>(
                    new ParameterOverride("type", BurningType.BurningAutomatic),
                    new ParameterOverride("deviceList", devices));
            }
            else if (obj is CabinDevice)
            {
                // A single cabinet device is sent with BurningOne through doShowWindow rather than
                // doShowDialog, and only when it reports NewVersion. An older device gets no
                // window at all.
                devices.Add(obj as CabinDevice);
                if ((obj as CabinDevice).NewVersion)
                    doShowWindow<BurningNewVoiceViewModel>(
                        new ParameterOverride("type", BurningType.BurningOne),
                        new ParameterOverride("deviceList", devices));
            }
        }

        protected override void doSetEnable()
        {
            try
            {
                // A cabinet node needs an online, new-version Sysania device. A region node is
                // always enabled, even if none of its children would qualify when the command
                // runs.
                Enable = false;
                if (CurrentNode is CabinDeviceViewModel)
                {
                    CabinDeviceViewModel cabinDeviceViewModel = CurrentNode as CabinDeviceViewModel;
                    if (cabinDeviceViewModel.device.IsOnline && cabinDeviceViewModel.device.NewVersion &&
                        cabinDeviceViewModel.device.SysaniaDevice)
                        Enable = true;
                }
                else if (CurrentNode is RegionNodeViewModel)
                {
                    Enable = true;
                }
            }
            catch (Exception ex)
            {
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        }

        #endregion
    }

    public class ChangeAddTime : TreeViewContentMenuBase
    {
        public override string Name
        {
            get
            {
                return NodeMenuNames.ReplaceTime;
            }
        }
        public override void doCmd(object obj)
        {
            if (obj is Device )
            {
                Device device = obj as Device;
                // ChangeTimeViewModel receives the device and the type string "updateTime" by
                // parameter name; objects other than Device are ignored.
                doShowDialog<ChangeTimeViewModel>(new ParameterOverride("device", device), new ParameterOverride("type","updateTime"));
            }
        }
    }
    public class IPPhoneOperation : TreeViewContentMenuBase
    {
        public IPPhoneOperation()
        {
           
        }
        public override string Name
        {
            get
            {
                return NodeMenuNames.IPPhoneOperation;
            }
        }
        public override void doCmd(object obj)
        {
            if (obj is Device)
            {
                // Opens PhoneViewModel through doShowWindow with the device under "dev"; nothing
                // happens for objects that are not devices.
                doShowWindow<Controller.ViewModels.PhoneViewModel>(new ParameterOverride("dev", obj as Device));
            }
        }
    }
    public class DevPing : TreeViewContentMenuBase
    {

        public override string Name
        {
            get
            {
                return NodeMenuNames.CheckOffLine;
            }
        }
        public override void doCmd(object obj)
        {
            if (obj is Device)
            {
                Device device = obj as Device;

                try
                {
                    IPAddress address;
                    // An address that IPAddress.TryParse rejects ends the command before any
                    // process is started.
                    if (!IPAddress.TryParse(device.ipAddress, out address))
                        return;
                    // cmd.exe is started without the shell and with standard input redirected, so
                    // the ping command can be written into it. The "-t" option makes ping repeat
                    // until that console is stopped.
                    Process process = new Process();
                    //设置要启动的应用程序
                    process.StartInfo.FileName = "cmd.exe";
                    //是否使用操作系统shell启动
                    process.StartInfo.UseShellExecute = false;
                    //接受来自调用程序的输入
                    process.StartInfo.RedirectStandardInput = true;
                    process.Start();
                    process.StandardInput.WriteLine(String.Format("ping {0}  -t", address));
                    process.StandardInput.AutoFlush = true;
                }
                catch (Exception)
                {
                }
            }
        }
        protected override void doSetEnable()
        {
            try
            {
                // The entry is clickable only when the node's data is a Device whose ipAddress
                // passes RegexPlus.checkIP.
                if (data is Device)
                {
                    Enable = RegexPlus.checkIP((data as Device).ipAddress);
                }
                else
                    Enable = false;
            }
            catch (Exception ex)
            {
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        }

    }
    public class LedSetting : TreeViewContentMenuBase
    {
        public override string Name
        {
            get { return NodeMenuNames.LedSetting; }
        }

        public override void doCmd(object obj)
        {
            List<CabinDevice> devices = new List<CabinDevice>();

            // Same selection as voice burning, except the Sysania-device check is not applied
            // here.
            if (obj is ControllerRegion)
            {
                if (CurrentNode != null)
                {
                    foreach (TreeViewModel childNode in CurrentNode.Children)
                    {
                        if (childNode is CabinDeviceViewModel)
                        {
                            var device = childNode.data as CabinDevice;
                            if (device != null && device.IsOnline && device.NewVersion)
                                devices.Add(device);
                        }
                    }
                }

                doShowDialog<LedSettingViewModel>(
                    new ParameterOverride("type", BurningType.BurningAutomatic),
                    new ParameterOverride("deviceList", devices));
            }
            else if (obj is CabinDevice)
            {
                // As with voice burning, a single cabinet device opens a window with BurningOne,
                // and only if it is new-version.
                devices.Add(obj as CabinDevice);
                if ((obj as CabinDevice).NewVersion)
                    doShowWindow<LedSettingViewModel>(
                        new ParameterOverride("type", BurningType.BurningOne),
                        new ParameterOverride("deviceList", devices));
            }
        }

        protected override void doSetEnable()
        {
            try
            {
                // Unlike voice burning, the cabinet check here does not require SysaniaDevice.
                // Region nodes are again always enabled.
                Enable = false;
                if (CurrentNode is CabinDeviceViewModel)
                {
                    CabinDeviceViewModel cabinDeviceViewModel = CurrentNode as CabinDeviceViewModel;
                    if (cabinDeviceViewModel.device.IsOnline && cabinDeviceViewModel.device.NewVersion)
                        Enable = true;
                }
                else if (CurrentNode is RegionNodeViewModel)
                {
                    Enable = true;
                }
            }
            catch (Exception ex)
            {
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        }
    }
}
