/*
 * Defines the captions used by the device tree's context menu, and the menu item that opens the
 * IP-change dialog for the selected node. Each menu item returns one of these captions from Name.
 * Its doSetEnable decides, from the selected node or that node's data, whether the entry can be
 * clicked. When the entry is chosen, doCmd asks the base class to show a child window whose view
 * model is resolved with the node passed in as a named constructor argument.
 */
using DalsaVo;
using TorriMex.Common;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.MainFrame.ViewModels;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Commands;
using Unity.Resolution;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Each constant is the text a menu item returns from Name, so editing a value changes the
    /// caption of every item that returns it.
    /// </summary>
    public class NodeMenuNames
    {
        public const string AddRootRegion = "新增区域组";
        public const string AcessDevSetting = "设备管理";
        public const string AddSubRegion = "新增子区域";
        public const string AddDevice = "新增控制器";
        public const string AddMilaNixCabinDevice = "新增新辰控制器";
        public const string AddMilaNixSubCabinDevice = "新增级联控制器";
        public const string BurningNewVoice = "烧录新版语音";
        public const string BurningVoice = "烧录语音";
        public const string ChangeRegionMap = "更改地图";
        public const string CopyDeviceData = "复制控制器数据";
        public const string DeleteNode = "删除";
        public const string DevControl = "设备控制";
        public const string CheckOffLine = "检测在线";
       
        public const string Rename = "重命名";
        public const string ReNewAccessIp = "更改IP";
        public const string ExpandControl = "扩展输出控制";
        public const string GroupSetting = "设置组合类型";
        public const string ImportData = "导入数据";
        public const string LedSetting = "烧写LED数据";
        public const string RefreshDevicePrivilege = "刷新控制器权限";
        public const string UpgradeFireware = "固件升级";
        public const string MilaNixGetEventList = "获取事件";
        public const string MilaNixGetStatus = "获取状态";
        public const string MilaNixSyncTime = "同步时间";


        public const string CameraOperation = "监控管理";
        public const string IPPhoneOperation = "IP对讲管理";
        public const string ShowCamera = "打开监控";
        public const string AddCamera = "新增监控";
        public const string DeleteCamera = "删除监控";


        public const string setTimeGroup = "设置时段";
        public const string ReplaceTime = "修改维护人员信息";

        public const string SpecialSingle = "验证特殊控制(个人)";
        public const string SepcialCombo = "验证特殊控制(组合)";
        public const string SettingAccessValid = "设置门禁禁用权限";
        public const string SynchronousDeviceFingerprint="同步设备指纹";
        public const string SynchronizingDeviceEvents = "同步设备事件";
        public const string SynchronizeDevicePermissions = "校验设备权限";
        public const string SynchronizeDeviceInfo = "同步设备信息";
    }



    public class NewAccessReIp : TreeViewContentMenuBase
     {
        public override void doCmd(object obj)
        { 
            // Unity matches the ParameterOverride name "node" to the TreeViewModel parameter of
            // the ChangeNewAccessIpViewModel constructor, so renaming either side breaks the
            // resolution.
            doShowDialog<ChangeNewAccessIpViewModel>(new ParameterOverride("node", CurrentNode));
          
        }
        public override string Name
        {
            get
            {
                return NodeMenuNames.ReNewAccessIp;
            }
        }
        protected override void doSetEnable()
        {
            try
            {
                // Icon is raised before any Enable decision, so it is refreshed even on the paths
                // that return early.
                RaisePropertyChanged("Icon");
                if (CurrentNode is RegionNodeViewModel)
                {
                    Enable = true;
                    return;
                }
                if (CurrentNode is TunnelNodeViewModel)
                {
                    Enable = true;
                    return;
                }
                // Region and tunnel nodes were handled above. From here only the node's data
                // decides, and data that is not a Device disables the entry.
                if (data is Device)
                {
                    // A device without a region is enabled only when it is offline and went
                    // offline more than 30 seconds ago. For example, 40 s offline gives 40 > 30
                    // and enables the entry, while 10 s offline or an online device keeps it
                    // disabled. A device that has a region is always enabled.
                    if (((Device)data).region == null)
                    {

                        if (!(data as Device).IsOnline && new TimeSpan(DateTime.Now.Ticks - (data as Device).offLineTime.Ticks).TotalSeconds >30)
                            Enable = true;
                        else Enable = false;
                    }
                    else
                    {

                        Enable = true;
                    }
                }
                else Enable = false;
             
            }
            catch (Exception ex)
            {
                // Any failure during these checks is rethrown wrapped in SysaniaExceptionNotExit,
                // with the original exception kept as the inner one.
                throw new SysaniaExceptionNotExit("参数错误", ex);
            }
        }
    }
}
