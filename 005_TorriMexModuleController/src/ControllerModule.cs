/*
 * Registers this module's dialog windows with the Unity container when Prism loads it. Each view
 * is registered as an IWindow under a named key, and WindowNames holds those keys as static
 * strings. Code elsewhere can then resolve IWindow by one of these names to get the matching view.
 * Because each mapping uses a different name, the registrations sit side by side instead of
 * replacing one another.
 */
using TorriMex.Common.Dialog;
using TorriMex.Module.Controller.Views;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace TorriMex.Module.Controller
{
    /// <summary>
    /// Prism builds this class through the container, which supplies the constructor arguments, and
    /// then calls Initialize once to add the registrations.
    /// </summary>
    public class ControllerModule : IModule
    {
        /// <summary>
        /// Kept from construction so Initialize can add the registrations to the same container the
        /// rest of the application resolves from.
        /// </summary>
        IUnityContainer UnityContainer { get; set; }
        IRegionManager RegionManager { get; set; }

        public ControllerModule(IUnityContainer unityContainer, IRegionManager regionManager)
        {
            this.UnityContainer = unityContainer;
            this.RegionManager = regionManager;
        }

        /// <summary>
        /// Registers every view as an IWindow with a name taken from WindowNames. RegisterType is
        /// given no lifetime manager, so Unity uses its default transient lifetime and builds a new
        /// view each time a name is resolved.
        /// </summary>
        public void Initialize()
        {
            // A named registration only matches a lookup that uses the exact same string. For
            // example, Resolve<IWindow>(WindowNames.SelectController) returns a new
            // SelectController. A lookup with any other string does not match this mapping.
            this.UnityContainer.RegisterType<IWindow, SelectController>(WindowNames.SelectController);
            this.UnityContainer.RegisterType<IWindow, AccessDeviceSetting>(WindowNames.DeviceSetting);
            this.UnityContainer.RegisterType<IWindow, NewAccessDeviceSetting>(WindowNames.NewDeviceSetting);
            this.UnityContainer.RegisterType<IWindow, CashLockerControl>(WindowNames.CashLockerControl);
            this.UnityContainer.RegisterType<IWindow, SmartLockerControl>(WindowNames.SmartLockerControl);
            this.UnityContainer.RegisterType<IWindow, TailSystemControl>(WindowNames.TailSystemControl);
            this.UnityContainer.RegisterType<IWindow, CabinSystemControl>(WindowNames.CabinSystemControl);
            this.UnityContainer.RegisterType<IWindow, ImportData>(WindowNames.ImportData);
            this.UnityContainer.RegisterType<IWindow, CopyDeviceData>(WindowNames.CopyDeviceData);
            this.UnityContainer.RegisterType<IWindow, StoreVoice>(WindowNames.StoreVoice);
            this.UnityContainer.RegisterType<IWindow, BurningVoice>(WindowNames.BurningVoice);
            // The key field is spelled EidtExpandOutput. Any caller must use that exact field name
            // to reach CabinExpandEdit.
            this.UnityContainer.RegisterType<IWindow, CabinExpandEdit>(WindowNames.EidtExpandOutput);
            this.UnityContainer.RegisterType<IWindow, CabinExpandControl>(WindowNames.ExpandOutputControl);
            this.UnityContainer.RegisterType<IWindow, CabinFilesView>(WindowNames.CabinFileList);

            this.UnityContainer.RegisterType<IWindow, AddMilaNixCabinDevice>(WindowNames.AddMilaNixCabin);
            this.UnityContainer.RegisterType<IWindow, MilaNixCabinControl>(WindowNames.MilaNixCabinControl);
            this.UnityContainer.RegisterType<IWindow, MilaNixCabinStatus>(WindowNames.MilaNixCabinStatus);
            this.UnityContainer.RegisterType<IWindow, MilaNixEventListView>(WindowNames.MilaNixCabinEventList);

            this.UnityContainer.RegisterType<IWindow, ShowCamera>(WindowNames.ShowCamera);
            this.UnityContainer.RegisterType<IWindow, AddCamera>(WindowNames.AddCamera);
            this.UnityContainer.RegisterType<IWindow, ShowSingleCamera>(WindowNames.ShowSingleCamera);
            this.UnityContainer.RegisterType<IWindow, ShowCameraList>(WindowNames.ShowCameraList);

            this.UnityContainer.RegisterType<IWindow, AccessDeviceRemoteOpenDoor>(WindowNames.RemoteOpenDoor);
            this.UnityContainer.RegisterType<IWindow, AccessDeviceRemoteControl>(WindowNames.RemoteControl);
            this.UnityContainer.RegisterType<IWindow, JLMLockerControl>(WindowNames.JLMLockerControl);
            this.UnityContainer.RegisterType<IWindow, ICSmartLockerControl>(WindowNames.ICSmartLockerControl);
            this.UnityContainer.RegisterType<IWindow, AccessGroupSetting>(WindowNames.AccessGroup);

            this.UnityContainer.RegisterType<IWindow, CameraView>(WindowNames.CameraManagement);

            this.UnityContainer.RegisterType<IWindow, AddController>(WindowNames.AddController);
            this.UnityContainer.RegisterType<IWindow, AddHYCabinDevice>(WindowNames.AddHYCabin);
            this.UnityContainer.RegisterType<IWindow, HYCabinRemoteControl>(WindowNames.HYCabinSystemControl);

            this.UnityContainer.RegisterType<IWindow, AddPhone>(WindowNames.AddPhone);
            this.UnityContainer.RegisterType<IWindow, AccessSepcial>(WindowNames.AccessSepcial);

            // These views live in sub-namespaces of Views that the using directives do not import,
            // so their names are qualified relative to the enclosing namespace.
            this.UnityContainer.RegisterType<IWindow, Views.YK.YKCabinRemoteControl>(WindowNames.YKCabinSystemControl);

            this.UnityContainer.RegisterType<IWindow, Views.AccessDevice.AccessValid>(WindowNames.AccessValid);

            // Views.NewAccess.RemoteOpenDoor and RemoteControl are registered under their own
            // NewRemote keys. This keeps them apart from AccessDeviceRemoteOpenDoor and
            // AccessDeviceRemoteControl, which are registered under RemoteOpenDoor and
            // RemoteControl.
            this.UnityContainer.RegisterType<IWindow, Views.NewAccess.RemoteOpenDoor>(WindowNames.NewRemoteOpenDoor);
            this.UnityContainer.RegisterType<IWindow, Views.NewAccess.RemoteControl>(WindowNames.NewRemoteControl);
        }
    }

    /// <summary>
    /// Holds the registration keys as static readonly strings rather than const, so the values are
    /// read at run time from this class. Callers that look up a window should use these fields
    /// rather than repeating the text.
    /// </summary>
    public class WindowNames
    {
        /// <summary>
        /// Each value is the key itself, so two fields with equal text would map to one
        /// registration, and the later RegisterType call would win. The field names are only for
        /// code; lookup depends on the string value.
        /// </summary>
        public static readonly string DeviceSetting = "设备管理";
        public static readonly string AccessGroup = "组合类型设置";
        public static readonly string AccessSepcial = "验证通过特殊操作控制";
        /// <summary>
        /// The trailing underscore is the only thing that separates this key from DeviceSetting.
        /// That lets NewAccessDeviceSetting and AccessDeviceSetting be registered side by side.
        /// </summary>
        public static readonly string NewDeviceSetting = "设备管理_";
        public static readonly string SelectController = "请选择控制器";
        public static readonly string CashLockerControl = "远程加钞间门1";
        public static readonly string TailSystemControl = "远程防尾随";
        public static readonly string JLMLockerControl = "远程卷帘门";
        public static readonly string SmartLockerControl = "远程加钞间门3";
        public static readonly string ICSmartLockerControl = "远程加钞间门2";
        public static readonly string CabinSystemControl = "防护舱控制";
        public static readonly string YKCabinSystemControl = "研客防护舱控制";
        
        public static readonly string HYCabinSystemControl = "浩云防护舱控制";
        public static readonly string ImportData = "导入数据";
        public static readonly string CopyDeviceData = "复制控制器数据";
        public static readonly string StoreVoice = "存储文件";
        public static readonly string CabinFileList = "防护舱文件管理";
        public static readonly string BurningVoice = "烧写语音";
        public static readonly string EidtExpandOutput = "编辑自定义扩展输出";
        public static readonly string ExpandOutputControl = "远程控制扩展输出";


        public static readonly string AddMilaNixCabin = "新增星晨控制器";
        public static readonly string AddController = "新增控制器";
        public static readonly string AddHYCabin = "新增浩云控制器";
        public static readonly string MilaNixCabinControl = "星辰远程控制";
        public static readonly string MilaNixCabinStatus = "当前状态";
        public static readonly string MilaNixCabinEventList = "获取事件";
        public static readonly string ShowCamera = "实时监控";
        public static readonly string ShowSingleCamera = "实时单个监控";
        public static readonly string AddCamera = "新增监控";
        public static readonly string ShowCameraList = "选择监控";
        public static readonly string RemoteOpenDoor = "远程开门";
        public static readonly string RemoteControl = "远程控制";
        public static readonly string CameraManagement = "监控管理";
        public static readonly string PhoneManagement = "IP对讲管理";
        public static readonly string AddPhone = "新增对讲";
        public static readonly string AccessValid = "设置门禁禁用";


        /// <summary>
        /// These keys must stay distinct from RemoteOpenDoor and RemoteControl, or the NewAccess
        /// views would replace the older registrations.
        /// </summary>
        public static readonly string NewRemoteOpenDoor = "新版远程开门";
        public static readonly string NewRemoteControl = "新版远程控制";
    }
}
