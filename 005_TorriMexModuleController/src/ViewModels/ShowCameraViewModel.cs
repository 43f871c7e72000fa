/*
 * Live-view window that gives each added camera its own WinForms panel hosted in WPF and starts
 * real-time play into that panel's handle. A camera's error message goes to Status. Cameras are
 * told apart by IP and tunnel, so adding the same one twice does nothing. Close stops and cleans
 * up every camera and publishes CloseCameraEvent when auto is set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms.Integration;
using TorriMex.Common;
using TorriMex.Common.Events.Application;
using TorriMex.ServiceOperation.Camera;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 实时监控：每个摄像头在自己的画面里播放；auto为true时是工具栏共用的监控窗口，关闭时通知工具栏
    /// </summary>
    public class ShowCameraViewModel : ChildWindowViewModelBase
    {
        private bool auto;
        private List<CameraBase> cameras = new List<CameraBase>();
        private string _status;

        public ShowCameraViewModel(CameraBase cb, bool auto = true)
            : base(WindowNames.ShowCamera)
        {
            this.auto = auto;
            Hosts = new ObservableCollection<WindowsFormsHost>();
            addCamera(cb);
        }

        public ObservableCollection<WindowsFormsHost> Hosts { get; private set; }

        public string Status
        {
            get { return _status; }
            private set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }

        public void addCamera(CameraBase cb)
        {
            // Runs on the UI dispatcher and waits, because the host and panel are UI objects and
            // Hosts is bound to the view.
            InvokeWaitOnUIDispatcher(() =>
            {
                if (cameras.Exists(c => c.IP == cb.IP && c.Tunnel == cb.Tunnel))
                    return;
                var panel = new System.Windows.Forms.Panel();
                Hosts.Add(new WindowsFormsHost { Child = panel });
                cameras.Add(cb);
                // On a failed init or play the host and camera stay listed, so Close still stops
                // and cleans it up.
                if (!cb.init() || !cb.startRealPlay(panel.Handle))
                    Status = cb.Message;
            });
        }

        public void phoneAnswered(string info)
        {
            Status = info;
        }

        public override void Close()
        {
            foreach (var cb in cameras)
            {
                cb.stopRealPlay();
                cb.cleanup();
            }
            cameras.Clear();
            if (auto)
                EventAggregator.GetEvent<CloseCameraEvent>().Publish(null);
            base.Close();
        }
    }
}
