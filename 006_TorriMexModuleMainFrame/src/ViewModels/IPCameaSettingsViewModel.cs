/*
 * Exposes AppConfig.Instance to the IP camera settings view. On registerCommand, it starts or
 * stops the IP camera SDK through IPCameraCenter.Instance, depending on EnalbeIpCamera.
 */
using TorriMex.Common;

using TorriMex.ServiceOperation;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Module.Message;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Camera;
namespace TorriMex.Module.MainFrame.ViewModels
{
    public class IPCameaSettingsViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// The view binds to the singleton itself, so edits land in AppConfig as they are made,
        /// before registerCommand runs.
        /// </summary>
        public AppConfig appConfig { get; private set; }
        public IPCameaSettingsViewModel()
            : base(WindowNames.IPCameraSetting)
        {
          
                appConfig = AppConfig.Instance;
                var x = appConfig.debugModel;
                appConfig.debugModel = x;

        }



        DelegateCommand _registerCommand;
        public DelegateCommand registerCommand
        {
            get
            {
                if (_registerCommand == null)
                {
                    _registerCommand = new DelegateCommand(doRegister);
                }
                return _registerCommand;
            }
        }
        void doRegister()
        {
            if (appConfig.EnalbeIpCamera)
            {
                // If initSDK fails, the window stays open after the error so the user can change
                // settings and try again.
                if (IPCameraCenter.Instance.initSDK())
                {
                    UserMessageBox.Info("IP对讲服务启动成功","系统信息");
                    Close();
                }
                else
                {
                    UserMessageBox.Error("IP对讲服务启动失败","错误");
                }
            }
            else
            {
                // When the camera is disabled, exitSdk is called and the window closes without any
                // message.
                IPCameraCenter.Instance.exitSdk();
                Close();
            }
        }
    }
}
