/*
 * Settings dialog for the IP phone service. Its fields come from the shared
 * IPPhoneCenterManagement instance, exposed as appConfig, and registerCommand applies them by
 * starting or stopping the phone center.
 */
using Microsoft.Practices.Prism.Commands;

using TorriMex.Common;
using TorriMex.ServiceOperation.Phone;
using TorriMex.Module.Message;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class IPPhoneSettingsViewModel : ChildWindowViewModelBase
    {
        #region "成员变量"
        private DelegateCommand _registerCommand;
        #endregion

        #region "构造析构"
        public IPPhoneSettingsViewModel()
            : base(WindowNames.IPPhoneSetting)
        {
            appConfig = IPPhoneCenterManagement.Instance;
        }
        #endregion

        #region "成员属性"
        public IPPhoneCenterManagement appConfig { get; private set; }
        #endregion

        #region "成员方法"
        public DelegateCommand registerCommand
        {
            get
            {
                // The command is created on first access and reused afterwards.
                if (_registerCommand == null)
                {
                    _registerCommand = new DelegateCommand(doRegister);
                }

                return _registerCommand;
            }
        }

        private void doRegister()
        {
            // When enabled, the center is initialised with the current server IP and port, and the
            // window closes only on success; on failure it stays open after an error box. When
            // disabled, the center is disposed and the window closes.
            if (appConfig.EnablePhone)
            {
                appConfig.PhoneCenter.init(appConfig.serverIP, appConfig.serverPort);
                if (appConfig.PhoneCenter.success)
                {
                    UserMessageBox.Info("IP对讲服务启动成功", "系统信息");
                    Close();
                }
                else
                {
                    UserMessageBox.Error("IP对讲服务启动失败", "错误");
                }
            }
            else
            {
                appConfig.PhoneCenter.dispose();
                Close();
            }
        }
        #endregion
    }
}
