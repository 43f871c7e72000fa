/*
 * Registers every window of the user module with the Unity container as a named IWindow
 * implementation, keyed by a WindowNames constant, so a window can be resolved by name at run
 * time. WindowNames holds the twelve keys, and each view model in this module passes its matching
 * constant to its base constructor. Prism builds UserModule with the container and calls
 * Initialize when the module loads, and no window can be resolved under these names before that.
 */
using TorriMex.Common.Dialog;
using Microsoft.Practices.Prism.Modularity;
using Unity;

namespace TorriMex.Module.User
{
    /// <summary>
    /// Each key is a window title and must be unique, because a second registration under the same
    /// interface and name replaces the first.
    /// </summary>
    public class WindowNames
    {
        public const string Login = "登录";
        public const string ConnectionSetting = "服务器连接设置";
        public const string UserManagement = "用户设置";
        public const string AddUser = "新增用户";
        public const string UserEdit = "用户编辑";
        public const string ChangeUserPassword = "修改密码";
        public const string RecordFinger = "录入指纹";
        public const string UserRelatedEquipment = "关联设备";
        public const string UserVerifyManagement = "权限设置";
        public const string UserVerifyEdit = "操作权限编辑";
        public const string VerifyFinger = "指纹验证";
        public const string VerifyPassword = "密码验证";
    }

    public class UserModule : IModule
    {
        private IUnityContainer UnityContainer { get; set; }

        public UserModule(IUnityContainer unityContainer)
        {
            UnityContainer = unityContainer;
        }

        /// <summary>
        /// RegisterType registers a type, not an instance, so each resolve builds a new view.
        /// </summary>
        public void Initialize()
        {
            UnityContainer.RegisterType<IWindow, Views.Login>(WindowNames.Login);
            UnityContainer.RegisterType<IWindow, Views.ConnectionSetting>(WindowNames.ConnectionSetting);
            UnityContainer.RegisterType<IWindow, Views.UserManagement>(WindowNames.UserManagement);
            UnityContainer.RegisterType<IWindow, Views.AddUser>(WindowNames.AddUser);
            UnityContainer.RegisterType<IWindow, Views.UserEdit>(WindowNames.UserEdit);
            UnityContainer.RegisterType<IWindow, Views.ChangeUserPassword>(WindowNames.ChangeUserPassword);
            UnityContainer.RegisterType<IWindow, Views.RecordFinger>(WindowNames.RecordFinger);
            UnityContainer.RegisterType<IWindow, Views.UserRelatedEquipment>(WindowNames.UserRelatedEquipment);
            UnityContainer.RegisterType<IWindow, Views.UserVerifyManagement>(WindowNames.UserVerifyManagement);
            UnityContainer.RegisterType<IWindow, Views.UserVerifyEdit>(WindowNames.UserVerifyEdit);
            UnityContainer.RegisterType<IWindow, Views.VerifyFinger>(WindowNames.VerifyFinger);
            UnityContainer.RegisterType<IWindow, Views.VerifyPassword>(WindowNames.VerifyPassword);
        }
    }
}
