/*
 * Sends one long-running request to an access controller, then polls from a background thread
 * until the controller is no longer busy or WaitTimeout passes. Subclasses swap the request and
 * its busy checks and texts through the virtual members. The running flag is shared by doStart,
 * the polling thread and Close. Each change raises Idle and Closable so the view can block closing
 * during a request.
 */
using System;
using System.Threading;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 发送请求并等待控制器完成
    /// </summary>
    public class ImportDataViewModel : ChildWindowViewModelBase
    {
        protected AccessDevice CurrentDevice;
        private bool running;
        private string _status;
        private DelegateCommand _startCommand;

        public ImportDataViewModel(AccessDevice device)
            : this(device, WindowNames.ImportData)
        {
        }

        protected ImportDataViewModel(AccessDevice device, string windowName)
            : base(windowName)
        {
            CurrentDevice = device;
        }

        public override string Title
        {
            get { return OperationName + "-" + CurrentDevice.deviceName; }
        }

        public virtual string Info
        {
            get { return "读取联网控制器里的数据并导入到系统,此过程会持续几分钟，请耐心等待。"; }
        }

        public virtual int WaitTimeout
        {
            // 300000 ms, that is five minutes of polling before the operation is reported as timed
            // out.
            get { return 300000; }
        }

        public virtual string OperationName
        {
            get { return "导入数据"; }
        }

        protected virtual bool CanClose
        {
            get { return false; }
        }

        protected virtual bool IsDoingRequest()
        {
            return CurrentDevice.IsDoingAccessRequest();
        }

        protected virtual bool CanSendControl()
        {
            return CurrentDevice.CanSendAccessRequest();
        }

        protected virtual bool SendControl()
        {
            return CurrentDevice.importDevData();
        }

        public string Status
        {
            get { return _status; }
            private set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }

        /// <summary>
        /// True when idle. During a request it is true only if a subclass overrides CanClose to
        /// return true.
        /// </summary>
        public bool Closable
        {
            get { return !running || CanClose; }
        }

        public bool Idle
        {
            get { return !running; }
        }

        public DelegateCommand StartCommand
        {
            get
            {
                if (_startCommand == null)
                    _startCommand = new DelegateCommand(doStart);
                return _startCommand;
            }
        }

        private void doStart()
        {
            // Refuses before anything is sent when the controller is already busy or cannot accept
            // a request.
            if (IsDoingRequest() || !CanSendControl())
            {
                UserMessageBox.Info("该控制器正在处理请求,请稍后再试", "系统信息");
                return;
            }
            if (!SendControl())
            {
                UserMessageBox.Error("命令发送失败", "错误");
                return;
            }
            // Running is set only after a successful send, so a failed send leaves the window idle
            // and closable.
            setRunning(true);
            Status = "正在" + OperationName + "...";
            new Thread(waitDone) { IsBackground = true }.Start();
        }

        private void waitDone()
        {
            DateTime end = DateTime.Now.AddMilliseconds(WaitTimeout);
            // Checks once a second. The loop ends when the controller stops being busy, or when
            // Close clears running.
            while (running && IsDoingRequest())
            {
                if (DateTime.Now > end)
                {
                    Status = OperationName + "超时";
                    setRunning(false);
                    return;
                }
                Thread.Sleep(1000);
            }
            // A wait ended by Close leaves Status as it was; only a natural finish reports
            // completion.
            if (running)
                Status = OperationName + "完成";
            setRunning(false);
        }

        private void setRunning(bool value)
        {
            running = value;
            RaisePropertyChanged("Idle");
            RaisePropertyChanged("Closable");
        }

        /// <summary>
        /// Clearing running lets the polling thread stop at its next check instead of running on
        /// until the timeout.
        /// </summary>
        public override void Close()
        {
            running = false;
            base.Close();
        }
    }
}
