/*
 * Holds the Chinese captions of the main frame's menus as string constants. Header comments split
 * them into groups, and each header's text matches the first constant of its group:
 * UserManagement, AccessSystem, SystemSetting, CabinSystem, StatisticsManagement and Help, then a
 * second set under NewAccess. Because they are const, each value is copied into the calling code
 * at compile time. Changing one therefore requires rebuilding every assembly that reads it.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Every member is const and therefore static, so each is read as MenuNames.Name with no
    /// instance.
    /// </summary>
    public class MenuNames
    {
        //---用户管理
        public const string UserManagement = "用户管理";
        /// <summary>
        /// Entries from here to ChangePassword follow the UserManagement heading.
        /// </summary>
        public const string UseSetting = "用户设置";
        public const string RoleSetting = "权限设置";
        public const string FingerTest = "测试指纹有效性";
        public const string ChangePassword = "修改登录密码";
        //---门禁管理
        public const string AccessSystem = "门禁管理";
        /// <summary>
        /// Access-control entries, from EmployeeManagement through AccessValid, belong to the
        /// AccessSystem group.
        /// </summary>
        public const string EmployeeManagement = "人员管理";
        public const string BindingID = "绑定人员";
        public const string ComboPrivilegeGroup = "设置固定组合开门";
        public const string ComboCardPrivilegeGroup = "设置卡号组合开门";
        public const string ComboICCardPrivilegeGroup = "设置IC卡号组合开门";
        public const string ComboFingerPrivilegeGroup = "设置指纹组合开门";
        public const string NGroup = "设置任意组合开门";
        public const string NGroupID = "设置卡号任意组合开门";
        public const string NGroupIC = "设置IC卡号任意组合开门";
        public const string NGroupFinger = "设置指纹任意组合开门";
        public const string ComboNCardGroup = "设置N+1组合开门";
        public const string EditTimeGroup = "编辑时段组";
        public const string EditPassword = "修改公用和胁迫密码";
        public const string AccessValid = "设置门禁禁用权限";
        //---系统设置
        public const string SystemSetting = "系统设置";
        /// <summary>
        /// System settings group; IPCameraSetting and IPPhoneSetting are separate captions, not
        /// aliases.
        /// </summary>
        public const string BasicSetting = "基本设置";
        public const string IPCameraSetting = "IP对讲设置";
        public const string IPPhoneSetting = "浩云IP对讲设置";
        public const string DicSetting = "数据字典";
        public const string FingerDeviceSetting = "指纹设备设置";
        //---防护舱管理
        public const string CabinSystem = "防护舱管理";
        /// <summary>
        /// CabinSystem group, running from FilesList through EidtExpandOutput.
        /// </summary>
        public const string FilesList = "文件管理";
        public const string VoiceSetting = "烧写文件";
        public const string BurningVoice = "烧写语音";
        public const string BurningNewVoice = "烧写新版语音";
        public const string LedSetting = "烧写Led数据";
        public const string UpgradeFirmware = "固件升级";
        public const string EidtExpandOutput = "编辑自定义扩展输出";
        //---统计管理
        public const string StatisticsManagement = "统计管理";
        /// <summary>
        /// StatisticsManagement group: DashBoard, StatisticsEvent and DeviceList.
        /// </summary>
        public const string DashBoard = "防护舱统计";
        public const string StatisticsEvent = "事件统计";
        public const string DeviceList = "设备统计";
        //---帮助
        public const string Help = "帮助";
        /// <summary>
        /// Help group; ClearSyDevice also sits here, after Version.
        /// </summary>
        public const string Instruction = "使用说明";
        public const string Log = "打开日志";
        public const string Version = "关于版本";
        public const string ClearSyDevice = "清空SY指纹库";

        //V3.0

        //--新门禁

        public const string NewAccess = "新门禁管理";
        /// <summary>
        /// Newer access-control set under NewAccess; the NewAccessLocal_ entries follow the
        /// NewAccessLocal caption.
        /// </summary>
        public const string NewUserManagement = "新人员管理";
        public const string NewTimeGroup = "新时段组管理";
        public const string TimeGroupList = "时段列表";
        public const string DeviceTimeGroup = "设备时段列表";
        public const string ArragementList = "设备排班列表";
        public const string HolidayList = "设备节假日列表";
        public const string NewAccessPwd = "公共和胁迫密码";
        public const string NewAccessPri = "权限管理";
        public const string NewAccessCombo = "组合权限管理";
        public const string NewAccessLocal = "本地数据管理";
        public const string NewAccessLocal_Time = "本地时段管理";
        public const string NewAccessLocal_Schedule = "本地排班管理";
        public const string NewAccessLocal_Holiday = "本地节假日管理";
        public const string NewAccessLocal_Pri = "本地权限管理";
        public const string NewAccessLocal_Combo = "本地组合权限管理";
        public const string NewAccessLocal_Event = "本地事件查看";
        public const string NewAccessLocal_PWD = "本地公共和胁迫密码";
       
    }
}
