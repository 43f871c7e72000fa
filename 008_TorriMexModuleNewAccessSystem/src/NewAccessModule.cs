/*
 * Registers each window of the new access system in the Unity container as an IWindow under its
 * title, the key a view model passes to its base to open it. Several titles carry a prefix such as
 * 新, 新门禁 or 本地 so they do not collide with keys of other modules. The keys must match those titles
 * exactly, and registering one name twice in the same container replaces the earlier mapping.
 */
using Microsoft.Practices.Prism.Modularity;
using TorriMex.Common.Dialog;
using TorriMex.Module.NewAccessSystem.Views;
using Unity;

namespace TorriMex.Module.NewAccessSystem
{
    /// <summary>
    /// 新门禁模块: registers each window under the title its view model passes to its base.
    /// </summary>
    public class NewAccessModule : IModule
    {
        private IUnityContainer UnityContainer { get; set; }

        public NewAccessModule(IUnityContainer unityContainer)
        {
            UnityContainer = unityContainer;
        }

        public void Initialize()
        {
            // One view class may serve more than one view model, as long as they pass the same
            // title.
            UnityContainer.RegisterType<IWindow, TimeGroupManagement>("时段列表");
            UnityContainer.RegisterType<IWindow, TimeGroupEdit>("新时段编辑");
            UnityContainer.RegisterType<IWindow, DeviceTimeGroup>("设备时段");
            UnityContainer.RegisterType<IWindow, DeviceTimeEdit>("设备时段编辑");
            UnityContainer.RegisterType<IWindow, SelectTimeGroup>("选择时段");
            UnityContainer.RegisterType<IWindow, ScheduleManagement>("排班管理");
            UnityContainer.RegisterType<IWindow, ScheduleEdit>("排班编辑");
            UnityContainer.RegisterType<IWindow, HolidayManagement>("节假日管理");
            UnityContainer.RegisterType<IWindow, HolidayItemManagement>("节假日节日管理");
            UnityContainer.RegisterType<IWindow, HolidayItemEdit>("节假日编辑");
            UnityContainer.RegisterType<IWindow, PublicPassword>("公用和胁迫密码管理");
            UnityContainer.RegisterType<IWindow, ComboManagement>("组合权限管理");
            UnityContainer.RegisterType<IWindow, ComboEdit>("组合权限编辑");
            UnityContainer.RegisterType<IWindow, SelectPri>("人员权限列表");
            UnityContainer.RegisterType<IWindow, DevicePriManagement>("权限管理");
            // 004 registers its own window under 权限编辑, 006 its own under 事件列表.
            UnityContainer.RegisterType<IWindow, PrivilegeEdit>("新门禁权限编辑");
            UnityContainer.RegisterType<IWindow, CopyFinger>("导入指纹");
            UnityContainer.RegisterType<IWindow, RequestUploadFinger>("请求上传指纹");
            UnityContainer.RegisterType<IWindow, RequestRemoteFingerInput>("远程指纹录入");
            // One key, TextBlockProgressBarWindow, is shared by two progress view models.
            UnityContainer.RegisterType<IWindow, TextBlockProgressBarWindow>("任务进度展示窗体");
            UnityContainer.RegisterType<IWindow, SelectNewAccess>("选择新联网控制器");
            UnityContainer.RegisterType<IWindow, EventManagement>("本地事件列表");
            UnityContainer.RegisterType<IWindow, Local.Views.HollidayItemView>("本地节假日编辑");
            UnityContainer.RegisterType<IWindow, Local.Views.ScheduleView>("本地排班管理");
        }
    }
}
