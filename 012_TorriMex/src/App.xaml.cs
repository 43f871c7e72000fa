/*
 * Starts the application. The constructor loads environment info and a single config.ini into the
 * app, device and IP phone settings, and hooks the device's fingerprint callbacks to user
 * management. OnStartup takes a named mutex so only one instance runs. It calls BootStrapper.Run
 * only when this process newly created the mutex, and otherwise shows a message and closes.
 * Unhandled dispatcher exceptions and the exit code go to the same BootStrapper.
 */
#define TRACE
using System;
using System.Windows;
using TorriMex.Basic;
using DalsaVo;
using TorriMex.ServiceOperation.User;
using Sysania.Device;
using TorriMex.ServiceOperation.Phone;
namespace TorriMex
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public static System.Threading.Mutex RunMutex = null;

        private BootStrapper BootStrapper { get; set; }

        public App()
        {
            BootStrapper = new BootStrapper();

            EnvironmentInfo.init();    //初始化环境变量

            string cfgFile = System.IO.Path.Combine(ApplicationFilePath.configPath, "config.ini");
            Basic.AppConfig.Instance.init(cfgFile);

            //初始化设备配置
            Sysania.Device.DeviceConfig.Instance.init(cfgFile);
            // Set after DeviceConfig init, these let the device call into UserManagement to add a
            // user's fingerprint and to fetch all fingerprints.
            Sysania.Device.DeviceConfig.Instance.device.addFingerAction = UserManagement.Instance.addUserFinger;
            Sysania.Device.DeviceConfig.Instance.device.getAllFigner = UserManagement.Instance.getAllFingerList;

            TorriMex.ServiceOperation.Phone.IPPhoneCenterManagement.Instance.init(cfgFile);

            // Must follow AppConfig init, since the debug flag comes from the loaded config.
            Logger.DebugMode = AppConfig.Instance.debugModel;
        }


        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            bool ret = false;
            // The static field keeps the named mutex referenced for the life of the process.
            RunMutex = new System.Threading.Mutex(true, "TorriMexXXX", out ret);
            if (ret)
            {

                BootStrapper.Run();

            }
            else
            {
                MessageBox.Show("该程序已运行");
                EnvironmentInfo.colseProgramByError(false);
            }
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            BootStrapper.HandlerException(e.Exception);
            // Marking it handled stops the dispatcher from ending the app after BootStrapper
            // processes the exception.
            e.Handled = true;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            BootStrapper.Exit(e.ApplicationExitCode);
            base.OnExit(e);
        }
    }
}
