/*
 * Registers each access-control window type in the Unity container as a named IWindow, with a
 * display-name string from WindowNames as the key. Other code can then resolve a window by that
 * name. Prism builds the module and injects the container and region manager. Initialize then does
 * all the registrations, so resolving a window by one of these names works only after Initialize
 * has run.
 */
using TorriMex.Common.Dialog;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using TorriMex.Module.AccessSystem.Views;

namespace TorriMex.Module.AccessSystem
{
    /// <summary>
    /// 门禁系统模块
    /// </summary>
    public class AccessSystemModule:IModule
    {
        /// <summary>
        /// Held from construction so that Initialize, which Prism calls later, can register windows
        /// in this container.
        /// </summary>
        private IUnityContainer UnityContainer { get; set; }
        private IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Prism/Unity supplies both dependencies. The constructor only stores them, and all
        /// registration waits for Initialize.
        /// </summary>
        public AccessSystemModule(IUnityContainer unityContainer, IRegionManager regionManager)
        {
            UnityContainer = unityContainer;
            RegionManager = regionManager;
        }

        /// <summary>
        /// 模块初始化
        /// </summary>
        public void Initialize()
        {
            //门禁系统
            UnityContainer.RegisterType<IWindow, EmployeeManagement>(WindowNames.EmplyoeeMangagement);
            // Each call maps IWindow to a concrete view under a string key. With no lifetime
            // manager, Unity's default is transient, so each resolve by that key creates a new
            // window. The key is the only thing that tells these IWindow registrations apart, and
            // a repeated name replaces the earlier mapping. Every WindowNames value must therefore
            // stay distinct, as all the current ones are.
            UnityContainer.RegisterType<IWindow, EmployeeEdit>(WindowNames.EmplyoeeEdit);
            UnityContainer.RegisterType<IWindow, PrivilegeView>(WindowNames.PrivilegeView);
            UnityContainer.RegisterType<IWindow, PrivilegeEdit>(WindowNames.PrivilegeEdit);
            UnityContainer.RegisterType<IWindow, ComboPrivilegeGroup>(WindowNames.ComboPrivilegeGroup);
            UnityContainer.RegisterType<IWindow, PrivilegeGroupEdit>(WindowNames.PrivilegeGroupEdit);
            UnityContainer.RegisterType<IWindow, BindingID>(WindowNames.BindingID);
            UnityContainer.RegisterType<IWindow, ChangePhoto>(WindowNames.ChangePhoto);
            UnityContainer.RegisterType<IWindow, PublicPassword>(WindowNames.PublicPassword);
            UnityContainer.RegisterType<IWindow, EditTimeGroup>(WindowNames.TimeGroupEdit);
            // Key and type names do not match here. NCardsGroup is registered under
            // ComboNCardGroup, and the NCardGroup key further down maps to NGroupView, so callers
            // must resolve by the key shown.
            UnityContainer.RegisterType<IWindow, NCardsGroup>(WindowNames.ComboNCardGroup);
            UnityContainer.RegisterType<IWindow, ChooseEmployee>(WindowNames.ChooseEmployee);//对话框

            // The JLMTimeGroup key resolves to the JLMTimeGroupEdit type, again a key named
            // differently from its class.
            UnityContainer.RegisterType<IWindow, JLMTimeGroupEdit>(WindowNames.JLMTimeGroup);

            UnityContainer.RegisterType<IWindow, ComboPrivilegeView>(WindowNames.ComboPrivilegeView);
            UnityContainer.RegisterType<IWindow, ComboPrivilegeEdit>(WindowNames.ComboPrivilegeEdit);

            // This pair holds the view and edit windows for any-combination door opening. Their
            // keys are NCardGroup and NCardEdit, not the type names.
            UnityContainer.RegisterType<IWindow, NGroupView>(WindowNames.NCardGroup);
            UnityContainer.RegisterType<IWindow, NGroupEdit>(WindowNames.NCardEdit);

            // This is the last registration. Adding a window means adding both a WindowNames field
            // and a line here, or resolving that name will find no mapping.
            UnityContainer.RegisterType<IWindow, AccessValid>(WindowNames.AccessValid);
        }
    }

    /// <summary>
    /// 窗口
    /// </summary>
    public class WindowNames
    {
        /// <summary>
        /// 人员管理
        /// </summary>
        public static readonly string EmplyoeeMangagement = "人员管理";

        /// <summary>
        /// 人员编辑
        /// </summary>
        public static readonly string EmplyoeeEdit = "人员编辑";

        /// <summary>
        /// 权限信息
        /// </summary>
        public static readonly string PrivilegeView = "权限信息";

        /// <summary>
        /// 三合一权限信息
        /// </summary>
        public static readonly string ComboPrivilegeView = "三合一权限信息";

        /// <summary>
        /// 权限编辑
        /// </summary>
        public static readonly string PrivilegeEdit = "权限编辑";

        /// <summary>
        /// 三合一权限编辑
        /// </summary>
        public static readonly string ComboPrivilegeEdit = "三合一权限编辑";

        /// <summary>
        /// 设置组合开门
        /// </summary>
        public static readonly string ComboPrivilegeGroup = "设置组合开门";

        /// <summary>
        /// 设置N+1组合开门
        /// </summary>
        public static readonly string ComboNCardGroup = "设置N+1组合开门";

        /// <summary>
        /// 设置任意组合开门
        /// </summary>
        public static readonly string NCardGroup = "设置任意组合开门";

        /// <summary>
        /// 任意组合权限编辑
        /// </summary>
        public static readonly string NCardEdit = "任意组合权限编辑";

        /// <summary>
        /// 编辑组合权限
        /// </summary>
        public static readonly string PrivilegeGroupEdit = "编辑组合权限";

        /// <summary>
        /// 绑定窗口
        /// </summary>
        public static readonly string BindingID = "绑定";

        /// <summary>
        /// 修改头像
        /// </summary>
        public static readonly string ChangePhoto = "修改头像";

        /// <summary>
        /// 公用密码
        /// </summary>
        public static readonly string PublicPassword = "设置公用及胁迫密码";

        /// <summary>
        /// 时段
        /// </summary>
        public static readonly string TimeGroupEdit = "时段编辑";

        /// <summary>
        /// 人员选择
        /// </summary>
        public static readonly string ChooseEmployee = "选择人员";

        /// <summary>
        /// 卷帘门时段组合
        /// </summary>
        public static readonly string JLMTimeGroup = "编辑卷帘门时段组";

        /// <summary>
        /// 禁用权限
        /// </summary>
        public static readonly string AccessValid = "设置门禁禁用权限";
    }
}
