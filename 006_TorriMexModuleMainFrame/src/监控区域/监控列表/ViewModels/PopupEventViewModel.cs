/*
 * Backs an event pop-up window that shows an event and can offer a button opening the cameras
 * bound to the device named in the event detail. For remote door-open requests it sends the
 * centre's answer: OK sends accept and closes, Cancel sends reject and closes. When the event
 * carries a countdown, a timer relabels the cancel button each second and closes the window when
 * the countdown runs out. Show and Close start and stop a looping bell for door-open events.
 * Commands and the countdown run off the UI thread, and Close marshals the real close back to the
 * UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.Basic;
using System.Windows;
using TorriMex.ServiceOperation.Device;
using System.IO;
using Unity.Resolution;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Module.MainFrame.Commands.Model;
using TorriMex.Module.Message;
using TorriMex.Module.User;
using DalsaVo;
using TorriMex.Module.MainFrame.ViewModels;

namespace TorriMex.Module.MainFrame.监控区域.监控列表.ViewModels
{
    public class PopupEventViewModel:ChildWindowViewModelBase
    {
        DelegateCommand _cancelCommand;
        DelegateCommand _okCommand;
        DelegateCommand _infoCommand;
        Visibility _infoBtnvisible;
        int sid = -1;
        public PopupEventViewModel(PopupEventModelInfo eventInfo)
            : base(WindowNames.PopupEvent)
            
        {
            this.eventInfo = eventInfo;
            sid = -1;
            // The info button is visible only when eventDetail splits on '&' into exactly three
            // parts whose middle part parses as an integer; "x&42&y" shows it with sid 42, while
            // "x&42" or "x&abc&y" hides it.
            if (!String.IsNullOrWhiteSpace(eventInfo.eventDetail) && eventInfo.eventDetail.Split('&').Length == 3
                && Int32.TryParse(eventInfo.eventDetail.Split('&')[1],out sid) )
            {
                _infoBtnvisible = Visibility.Visible;
            }
            else
            {
                _infoBtnvisible = Visibility.Hidden;
            }
            // The countdown starts here, so it runs from construction even before Show is called.
            startTimer();            
        }



        /// <summary>
        /// 事件弹窗信息类
        /// </summary>
        public PopupEventModelInfo eventInfo { get; set; }
        #region cancel command
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(this.doCancel);
                }
                return _cancelCommand;
            }
        }
        /// <summary>
        /// The reject command is queued on the thread pool, so the window closes without waiting
        /// for its result, which is reported later in a message box.
        /// </summary>
        public void doCancel()
        {
            cancelTheProcess();
            this.Close();
        }
        #endregion

        #region OK Command
        public DelegateCommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new DelegateCommand(doOk);
                return _okCommand;
            }

        }
        /// <summary>
        /// Like doCancel, the window closes while the accept command may still be running.
        /// </summary>
        public void doOk()
        {
            confirmationMsg();
            this.Close();
        }
        #endregion

        #region Info Command
        public DelegateCommand InfoCommand
        {
            get
            {
                if (_infoCommand == null)
                    _infoCommand = new DelegateCommand(doInfoBtnCommand);
                return _infoCommand;
            }
        }
        public void doInfoBtnCommand()
        {
            doInfoBtnMsg();
        }
        #endregion


        #region 处理“打开监控”
        private void doInfoBtnMsg()
        {
            
            int sid = -1;
            // Re-parses the middle part of eventDetail; the constructor shows this button only
            // when that parse succeeded.
            if (!Int32.TryParse(eventInfo.eventDetail.Split('&')[1],out sid))
            {
                UserMessageBox.Error(String.Format("SID是{0}, 没有找到设备！", sid), "错误");
                return;
            }                

            Device dev = DeviceManagement.Instance.getDeviceBySid(sid);
            if (dev == null)
            {
                UserMessageBox.Error("设备是空的！", "错误");
                return;
            }

            List<CameraBase> cams = CameraManagement.Instance.getCameraListByDevice(dev);
            // Zero bound cameras gives an error, exactly one is opened directly through
            // ShowCameraEvent, and two or more open a selection dialog that gets the list with
            // delete set to false.
            if (cams.Count == 0)
            {
                UserMessageBox.Error("暂无绑定的监控", "错误");
            }
            else if (cams.Count == 1)
            {
                base.EventAggregator.GetEvent<TorriMex.Common.Events.Application.ShowCameraEvent>().Publish(cams[0]);
            }
            else
            {
                base.doShowDialog<TorriMex.Module.Controller.ViewModels.ShowCameraListViewModel>(
                        new ParameterOverride("list", cams),
                        new ParameterOverride("delete", false));

            }
        }
        #endregion

        #region 处理“远程开门”或者其他需要操作的消息
        /// <summary>
        /// 点击确认之后的操作
        /// </summary>
        public void confirmationMsg()
        {
            // Only door-open confirmation messages act here; for any other type OK just closes
            // with no command sent.
            if (eventInfo != null && eventInfo.msgType == PopupEventModelType.CenterConfirmation_OpenDoor)
            {//中心验证 远程开门

                if (String.IsNullOrWhiteSpace(eventInfo.msgUniqueID))
                {
                    UserMessageBox.Waiting("远程开门中消息唯一逻辑ID不能是空的", "系统信息");
                    return;
                }


                #region 判断权限
                // A blank msgUniqueID or a failed centre-privilege check returns before any
                // command is queued.
                if (!UserVerify.Instance.haveCeneterPri())
                    return;
                #endregion

                // Built and executed on a thread-pool thread. The dictionary carries the message
                // id, tunnel id, tunnel index 0 and result True, and the last argument is the
                // CenterConfirmation value formatted as hexadecimal.
                ThreadPool.QueueUserWorkItem(s =>
                {
                    #region confirm
                    bool result = false;

                    NonSqlControlCmd cmd = new NonSqlControlCmd();
                    cmd.cmdType = CmdType.CenterConfirmation;

                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    String key = String.Format("");

                    dict.Add("msgUniqueID", eventInfo.msgUniqueID);

                    dict.Add("cmdType", "中心验证");
                    dict.Add("tunnelID", eventInfo.tunnelID);
                    dict.Add("tunnelIndex", "0");
                    dict.Add("result", true.ToString());
                    result = cmd.excuteCmd(key, dict,
                        EnumToString.GetName(SysaniaMessageType.UploadCmdResult), CmdType.CenterConfirmation.ToString("X"));
                    if (result)
                        UserMessageBox.msgCall("执行成功！", "系统消息",
                        UserMessageBox.UserMessageBoxType.Info);
                    else
                        UserMessageBox.msgCall("执行失败！", "系统消息",
                        UserMessageBox.UserMessageBoxType.Error);
                    #endregion
                });
            }
        }

        /// <summary>
        /// 点击取消之后的操作消息
        /// 处理远程开门，倒计时结束等。
        /// </summary>
        public void cancelTheProcess()
        {
            // Sends the same command as confirmationMsg but with result False, and unlike
            // confirmationMsg it runs no msgUniqueID or privilege check before queuing.
            if (eventInfo != null && eventInfo.msgType == PopupEventModelType.CenterConfirmation_OpenDoor)
            {//中心验证 远程开门
                #region 处理远程开门
                ThreadPool.QueueUserWorkItem(s =>
                {
                    #region cancel 操作
                    bool result = false;

                    NonSqlControlCmd cmd = new NonSqlControlCmd();
                    cmd.cmdType = CmdType.CenterConfirmation;                        

                    Dictionary<string,string> dict = new Dictionary<string,string>();
                    String key = String.Format("");
                    
                    dict.Add("msgUniqueID", eventInfo.msgUniqueID);

                    dict.Add("cmdType", "中心验证");
                    dict.Add("tunnelID", eventInfo.tunnelID);
                    dict.Add("tunnelIndex", "0");
                    dict.Add("result", false.ToString());

                    result =  cmd.excuteCmd(key, dict,
                        EnumToString.GetName(SysaniaMessageType.UploadCmdResult), CmdType.CenterConfirmation.ToString("X"));
                    if (result)
                        UserMessageBox.msgCall("执行成功！", "系统消息",
                        UserMessageBox.UserMessageBoxType.Info);
                    else
                        UserMessageBox.msgCall("执行失败！", "系统消息",
                        UserMessageBox.UserMessageBoxType.Error);

                    #endregion
                });
                #endregion
            }
        }

        #endregion

        #region [info btn]
        /// <summary>
        /// Raises PropertyChanged on every set, while the caption properties below raise it only
        /// when the text actually changes.
        /// </summary>
        public Visibility InfoBtnvisible
        {
            get { return _infoBtnvisible; }
            set { _infoBtnvisible = value; RaisePropertyChanged("InfoBtnvisible"); }
        }

        string _infoBtnContent = "打开监控";
        public string InfoBtnContent
        {
            get { return _infoBtnContent; }
            set { 
                if ( _infoBtnContent != value){
                _infoBtnContent = value; RaisePropertyChanged("InfoBtnContent");
                }
            }
        }

        string _okBtnContent = "确认";
        public string OkBtnContent
        {
            get { return _okBtnContent ; }
            set{
                if (_okBtnContent != value){
                _okBtnContent = value; RaisePropertyChanged("OkBtnContent");
            }
            }
        }

        string _canceBtnContent = "取消";
        public string CanceBtnContent
        {
            get { return _canceBtnContent; }
            set
            {
                if (_canceBtnContent != value)
                {
                    _canceBtnContent = value; RaisePropertyChanged("CanceBtnContent");
                }
            }
        }
        #endregion


        #region countdow

        System.Threading.Timer timer = null;

        /// <summary>
        /// 开启计数器
        /// </summary>
        /// <returns>是不是已经启动计数器</returns>
        public bool startTimer()
        {
            bool result = false;
            // No timer is created when countDownMillisecond is zero or negative, and the method
            // then returns false.
            if (eventInfo != null && eventInfo.countDownMillisecond > 0)
            {
                if (timer == null)
                {
                    result = true;
                    Logger.Debug(String.Format("事件弹窗：创建定时器3秒之后启用"));
                    // The first tick comes after 3000 ms, then one every 1000 ms, each subtracting
                    // 1000. With 5000, the ticks at 3, 4, 5 and 6 s show 4, 3, 2 and 1 seconds,
                    // and the tick at 7 s reaches 0 and closes the window.
                    timer = new System.Threading.Timer(new System.Threading.TimerCallback(obj =>
                    {
                        eventInfo.countDownMillisecond -= 1000;
                        if (eventInfo.countDownMillisecond > 0)
                        {
                            this.CanceBtnContent = String.Format("{0} 秒之后关闭", eventInfo.countDownMillisecond / 1000);
                        }
                        else
                        {
                            // Change(-1, -1) stops further ticks; the window then closes through
                            // Close directly, so no reject command is sent the way doCancel sends
                            // one.
                            timer.Change(-1, -1);
                            this.Close();
                            Logger.Debug(String.Format("事件弹窗：关闭定时器"));
                        }
                    }), eventInfo, 3000, 1000);
                }
                else
                {
                    result = true;
                    Logger.Debug(String.Format("事件弹窗：重置定时器"));
                    // A repeat call only restarts the 3 s delay; the countdown already consumed is
                    // not restored.
                    timer.Change(3000, 1000);
                }
            }

            return result;
        }
        #endregion


        /// <summary>
        /// Bell sound looped while a door-open pop-up is shown.
        /// </summary>
        string bellFile = Path.Combine(TorriMex.Basic.EnvironmentInfo.audioFilePath, "bell.wav");
        /// <summary>
        /// 窗口关闭
        /// </summary>
        public override void Close()
        {
            if (eventInfo != null && eventInfo.msgType == PopupEventModelType.CenterConfirmation_OpenDoor)
            {
                PlayAudioViewModel.Instance.stopAutoPlay();
            }
            // Close can be reached from the timer's thread-pool callback, so the base close is
            // dispatched to the UI thread; the audio stop above runs on the calling thread.
            this.InvokeOnUIDispatcher(base.Close);
        }

        public override void Show()
        {
            base.Show();
            if (eventInfo != null && eventInfo.msgType == PopupEventModelType.CenterConfirmation_OpenDoor)
            {
                PlayAudioViewModel.Instance.startLoopPlay(bellFile, false);
            }
        }
    }
}
