/*
 * Backs one pending central-verification entry. It wraps a CenterConfirmInfo and binds that
 * entry's camera into a host control. It lets the operator open the door, switch among linked
 * cameras, or start video and talk. LoadCommand has to run before anything else, because doLoad
 * sets host, camera and cameras, which open, SwitchCamera and Operation all read. IsPlayAudio
 * starts true and is cleared when the operator acts: a manual open, a rejected door command or a
 * successful one. Dispose releases the camera and records on Info that the center has left.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Camera;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using TorriMex.Module.MainFrame.Views;
using TorriMex.Module.Message;
using TorriMex.Module.User;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class CenterVerifyItemViewModel : Common.ViewModelBase, IDisposable
    {
        public CenterVerifyItemViewModel(CenterConfirmInfo info)
        {
            // IsPlayAudio starts true so a new entry may ring until the operator handles it.
            Info = info;
            IsPlayAudio = true;
        }
        /// <summary>
        /// 能否播放
        /// </summary>
        public bool IsPlayAudio { get; private set; }
        public CenterConfirmInfo Info { get; private set; }
        /// <summary>
        /// 播放声音
        /// </summary>
        public void playBell()
        {
            // With the remote-open-door alarm setting on, the sound is handed to SpeechLibPlayer
            // along with this entry's Info. With it off, nothing plays and IsPlayAudio is simply
            // set back to true.
            if (EnvironmentInfo.remoteOpenDoorAlarm)
            {
                SpeechLibPlayer.Instance.doPlayCenterVerify(Info);
            }
            else IsPlayAudio = true;
        }
        /// <summary>
        /// 视频/开门信息
        /// </summary>
        private string _message = "没有联动的监控";
        /// <summary>
        /// Text shown over the video area. open sets it to the camera's Message on failure and to
        /// an empty string on success, so the default text shows only until a camera opens.
        /// </summary>
        public string MSG
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                this.RaisePropertyChanged("MSG");
            }
        }
        /// <summary>
        /// 打开门
        /// </summary>
        private DelegateCommand _openDoorCommand;
        public DelegateCommand OpenDoorCommand
        {
            get
            {
                if (_openDoorCommand == null)
                    _openDoorCommand = new DelegateCommand(doOpenDoor);
                return _openDoorCommand;
            }
        }
        /// <summary>
        /// Returns silently unless the current user holds the center privilege. A non-blank reason
        /// from Info.CanSendRemoteOpenDoor aborts the command: the reason is shown, the sound flag
        /// is cleared and sepcialRemoteUsername is reset.
        /// </summary>
        private void doOpenDoor()
        {
            if (!UserVerify.Instance.haveCeneterPri())
                return;
            //新版代码要在开门的时候做检查是否有门存在
            if (Info != null)
            {
                var msg = Info.CanSendRemoteOpenDoor();
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    IsPlayAudio = false;
                    TorriMex.Module.Message.UserMessageBox.Error(msg,"错误");
                    EnvironmentInfo.sepcialRemoteUsername = "";
                    return;
                }
                bool send = false;
                // A new access device sends the open command through its current tunnel's id and
                // tunnelIndex. Older devices use the camera's own door output when the current
                // camera is an IPCamera, and Info.OpenDoor otherwise.
                if (Info.isNewAccessDev)//新门禁
                {
                    send = ((ServiceOperation.Device.Device)Info.device as ServiceOperation.NewAccess.Model.NewAccessDevice)
                        .sendRemoteCommand(ServiceOperation.Cmd.RemoteControlType.OpenDoor, Info.getCurrentNewAccessTunnel.id,Info.getCurrentNewAccessTunnel.tunnelIndex);
                }
                else
                {

                    if (camera != null && camera is IPCamera)//IPC类型
                    {
                        send = camera.sendOpenDoor();
                    }
                    else
                    {
                        send = Info.OpenDoor();
                    }
                }
                // The result is written back through Info.updateAck: handled on success, which
                // also silences the sound, or handling failed otherwise.
                if (send)
                {
                    IsPlayAudio = false;
                    TorriMex.Module.Message.UserMessageBox.Info("命令发送成功", "系统信息");
                    Info.updateAck(AckType.会控中心已处理);
                }
                else
                {
                    TorriMex.Module.Message.UserMessageBox.Error("命令发送失败","错误");
                    Info.updateAck(AckType.会控中心处理失败);
                }
            }
        }
        /// <summary>
        /// Camera currently shown. doLoad sets it from Info.getCmera and SwitchCamera moves it
        /// through the cameras list.
        /// </summary>
        public CameraBase camera { get; private set; }
        public List<CameraBase> cameras { get; set; }
        /// <summary>
        /// Button label: the talk text when the current camera supports talk, the open-monitor text
        /// otherwise. doLoad raises its change once camera is known.
        /// </summary>
        public string Operation
        {
            get
            {
                if (camera != null && camera.canTalk)
                {
                    return "开启对讲";
                }
                else return "打开监控";
            }
        }
        private bool _isShowSwitchMonitor = true;
        /// <summary>
        /// 是否显示切换按钮
        /// </summary>
        public bool IsShowSwitchMonitor
        {
            get
            {
                return _isShowSwitchMonitor;
            }
            set
            {
                _isShowSwitchMonitor = value;
                this.RaisePropertyChanged("IsShowSwitchMonitor");
            }
        }
        public string SwitchMonitor
        {
            get
            {
                if (cameras != null && cameras.Count > 1)
                {
                    return "切换监控";
                }
                else return "切换监控";
            }
        }
        private DelegateCommand _switchCameraCommand;
        public DelegateCommand SwitchCameraCommand
        {
            get
            {
                if (_switchCameraCommand == null)
                    _switchCameraCommand = new DelegateCommand(SwitchCamera);
                return _switchCameraCommand;
            }
        }
        /// <summary>
        /// Cycles to the next camera in cameras, matched by IP, wrapping from the last back to the
        /// first. For example, with three cameras and the current one at index 2, index becomes 3,
        /// equals Count and is reset to 0. The old camera is cleaned up before the new one opens,
        /// with auto taken from centerverifyAutoCamera. If the current IP isn't in the list,
        /// nothing changes.
        /// </summary>
        private void SwitchCamera()
        {
            if (cameras.Count > 1)
            {
                int index = cameras.FindIndex((item) => item.IP == camera.IP);
                if (index >= 0)
                {
                    index = index + 1;
                    if (index == cameras.Count)
                        index = 0;
                    //关闭
                    if (camera != null) camera.cleanup();
                    camera = cameras[index];
                    if (EnvironmentInfo.centerverifyAutoCamera)
                        open(true);
                    else
                        open(false);
                }
            }
        }
        private DelegateCommand<UserControl> _loadCommand;
        public DelegateCommand<UserControl> LoadCommand
        {
            get
            {
                if (_loadCommand == null)
                    _loadCommand = new DelegateCommand<UserControl>(doLoad);
                return _loadCommand;
            }
        }
        public UserControl host { get; private set; }
        private void doLoad(UserControl host)
        {
            // The host's window handle is what open later renders video into.
            this.host = host;
            camera = Info.getCmera();
            cameras = Info.getCmeras();
            this.RaisePropertyChanged("SwitchMonitor");
            this.RaisePropertyChanged("Operation");
            if (camera != null)
            {
                // Tags the camera as opened for center verification. It starts at once only when
                // centerverifyAutoCamera is on; otherwise the operator opens it.
                camera.openCameraType = OpenCameraType.中心核实时启动;
                if (EnvironmentInfo.centerverifyAutoCamera)
                    open(true);
            }
        }
        /// <summary>
        /// 当前摄像头退出时回调
        /// </summary>
        private void exit(IPCamera ip)
        {
            // Reacts only when the exiting IPCamera is the one currently shown. exitCallback then
            // receives this view model through InvokeWaitOnUIDispatcher.
            if (exitCallback != null && ip != null && camera != null && ip == camera)
            {
                InvokeWaitOnUIDispatcher(() =>
                {
                    exitCallback(this);
                });
            }
        }
        /// <summary>
        /// Set by the owner to be told when this entry's current camera exits; exit invokes it.
        /// </summary>
        public System.Action<CenterVerifyItemViewModel> exitCallback;
        private DelegateCommand _openCameraCommand;
        public DelegateCommand OpenCameraCommand
        {
            get
            {
                if (_openCameraCommand == null)
                    _openCameraCommand = new DelegateCommand(OpenCamera);
                return _openCameraCommand;
            }
        }
        private bool _showCamera = EnvironmentInfo.centerverifyAutoCamera;
        public bool showCamera { get { return _showCamera; } }

        public string camreaWidth
        {
            get
            {
                if (showCamera)
                    return "7*";
                return "0";
            }
        }
        public string operationWidth
        {
            get
            {
                if (showCamera)
                    return "3*";
                return "*";
            }
        }
        /// <summary>
        /// auto is false for operator actions. These also silence the sound and, on an IPCamera,
        /// start talk once the video is running. The camera is initialised, then live video goes to
        /// the window handle of the HwndSource behind host. Any failure copies camera.Message into
        /// MSG. Nothing happens until doLoad has set both camera and host.
        /// </summary>
        private void open(bool auto)
        {
            if (!auto) IsPlayAudio = false;
            if (camera != null && host != null)
            {
                if (camera.init())
                {
                    if (camera is IPCamera)
                    {
                        if (!camera.startRealPlay(((HwndSource)(HwndSource.FromVisual(host))).Handle))
                            MSG = camera.Message;
                        else
                        {
                            MSG = string.Empty;
                            if (!auto)
                                (camera as IPCamera).startTalk();
                        }
                    }
                    else
                    {
                        if (!camera.startRealPlay(((HwndSource)(HwndSource.FromVisual(host))).Handle))
                            MSG = camera.Message;
                        else MSG = string.Empty;
                    }
                }
                else
                {
                    MSG = camera.Message;
                }
            }
        }
        private void OpenCamera()
        {
            // A manual open, after which showCamera turns false and its change is raised.
            open(false);
            _showCamera = false;
            this.RaisePropertyChanged("showCamera");
        }


        /// <summary>
        /// Two entries are equal when their Info objects are equal, whatever their camera state.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CenterVerifyItemViewModel)
                return (obj as CenterVerifyItemViewModel).Info.Equals(Info);
            else return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Cleans up the current camera and marks Info with the center-exited acknowledgement.
        /// </summary>
        public void Dispose()
        {
            if(camera!=null) camera.cleanup();
            if (Info != (CenterConfirmInfo)null) Info.updateAck(AckType.会控中心已退出);
        }
    }
}
