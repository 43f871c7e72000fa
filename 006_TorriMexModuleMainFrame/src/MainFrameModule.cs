/*
 * Prism module that fills the main frame's regions with views and registers pop-up windows by
 * name. Initialize resolves each view from Unity and adds it to its region. It chooses between the
 * picture-based and the map-based digital map by EnvironmentInfo.mapUsePicture. It then registers
 * each IWindow implementation under a WindowNames key, so a later resolve by that name yields that
 * window. Registering a second type under an existing key replaces the earlier mapping, so keys
 * must stay distinct.
 */
using TorriMex.Common;
using TorriMex.Common.Dialog;
using TorriMex.Module.MainFrame.Commands.Views;
using TorriMex.Module.MainFrame.Views;
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using TorriMex.Basic;

namespace TorriMex.Module.MainFrame
{
    public class MainFrameModule : IModule
    {
        /// <summary>
        /// Unity supplies both the container and the region manager through constructor injection.
        /// </summary>
        public MainFrameModule(IUnityContainer unityContainer, IRegionManager regionManager)
        {
            UnityContainer = unityContainer;
            RegionManager = regionManager;
        }
        IUnityContainer UnityContainer { get; set; }
        IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            RegionTreeList treeList = UnityContainer.Resolve<RegionTreeList>();
            RegionManager.AddToRegion(RegionNames.TreeRegion, treeList);
            RegionManager.AddToRegion(RegionNames.WorkSpaceRegion, UnityContainer.Resolve<MonitorRegion>());
            RegionManager.AddToRegion(RegionNames.MenuRegion, UnityContainer.Resolve<MenuBarRegion>());
            RegionManager.AddToRegion(RegionNames.NotifyRegion, UnityContainer.Resolve<NotifyRegion>());
            // WindowNames keys double as region names for these views.
            RegionManager.AddToRegion(WindowNames.EventList, UnityContainer.Resolve<EventList>());
            // Only one digital map view is created, and each mode uses its own region name.
            if (EnvironmentInfo.mapUsePicture)
                RegionManager.AddToRegion(WindowNames.DigitalMap, UnityContainer.Resolve<DigitalMap>());
            else
                RegionManager.AddToRegion(WindowNames.DigitalMapByMap, UnityContainer.Resolve<DigitalMapByMap>());
            RegionManager.AddToRegion(WindowNames.DataInquery, UnityContainer.Resolve<DataInquery>());
            RegionManager.AddToRegion(WindowNames.NewDataInquery, UnityContainer.Resolve<NewDataInquery>());
            RegionManager.AddToRegion(RegionNames.ToolBoxRegion, UnityContainer.Resolve<ToolBarRegion>());
            RegionManager.AddToRegion(RegionNames.StatusRegion, UnityContainer.Resolve<StatusPanel>());
            // From here types are only registered, not created; with no lifetime given, Unity
            // builds a new window each time one is resolved by its name.
            UnityContainer.RegisterType<IWindow, ChangeNewAccessIP>(WindowNames.ChangeNewAccessIp);
            UnityContainer.RegisterType<IWindow, ChangeName>(WindowNames.ChangeName);
            UnityContainer.RegisterType<IWindow, BasicSettings>(WindowNames.BasicSettings);
            UnityContainer.RegisterType<IWindow, About>(WindowNames.About);
            UnityContainer.RegisterType<IWindow, CloseInquery>(WindowNames.CloseInquery);
            UnityContainer.RegisterType<IWindow, EventListView>(WindowNames.ViewEventList);
            UnityContainer.RegisterType<IWindow, X83EventListView>(WindowNames.X83EventList);
            UnityContainer.RegisterType<IWindow, AnswerCall>(WindowNames.AnswerCall);
            UnityContainer.RegisterType<IWindow, ShowCenterConfirmView>(WindowNames.CenterConfirm);
            UnityContainer.RegisterType<IWindow, IPCameraSettings>(WindowNames.IPCameraSetting);
            UnityContainer.RegisterType<IWindow, IPPhoneSettings>(WindowNames.IPPhoneSetting);
            UnityContainer.RegisterType<IWindow, DicManagement>(WindowNames.Dicsetting);
            UnityContainer.RegisterType<IWindow, DicEdit>(WindowNames.DicEdit);
            UnityContainer.RegisterType<IWindow, FingerSettings>(WindowNames.FingerDeviceSetting);
            UnityContainer.RegisterType<IWindow, ChangeTime>(WindowNames.ChangeTime);
            UnityContainer.RegisterType<IWindow, PublicPopupEventView>(WindowNames.PopupEvent);
            UnityContainer.RegisterType<IWindow, NewAccessDevSyncInfo>(WindowNames.NewAccessDevSyncInfo);
        }
    }

    /// <summary>
    /// String keys shared by the region additions and the window registrations; every member is
    /// static.
    /// </summary>
    public class WindowNames
    {
        public WindowNames() { }
        public static readonly string treeView = "treeView";
        public static readonly string EventList = "EventList";
        public static readonly string DigitalMap = "DigitalMap";
        public static readonly string DigitalMapByMap = "DigitalMapByMap";
        public static readonly string DataInquery = "DataInquery";
        public static readonly string NewDataInquery = "NewDataInquery";
        /// <summary>
        /// From here the values are display text rather than identifiers, and Dicsetting uses the
        /// same text as the 数据字典 key in ButtonEnableManagement's default table.
        /// </summary>
        public static readonly string BasicSettings = "基本设置";
        public static readonly string ChangeName = "重命名";
        public static readonly string About = "关于";
        public static readonly string CloseInquery = "关闭程序";
        public static readonly string ViewEventList = "事件列表";
        public static readonly string AnswerCall = "接听电话";
        public static readonly string CenterConfirm = "中心验证";
        public static readonly string X83EventList = "非法时段刷卡记录";
        public static readonly string IPCameraSetting = "IP对讲设置";
        public static readonly string IPPhoneSetting = "浩云IP对讲设置";
        public static readonly string Dicsetting = "数据字典";
        public static readonly string DicEdit = "字典编辑";
        public static readonly string FingerDeviceSetting = "指纹设备设置";
        public static readonly string ChangeTime = "更改时间";
        public static readonly string PopupEvent = "弹窗事件";
        public static readonly string ChangeNewAccessIp="更改新门禁设备IP";
        public static readonly string NewAccessDevSyncInfo="同步设备信息";
    }
}
