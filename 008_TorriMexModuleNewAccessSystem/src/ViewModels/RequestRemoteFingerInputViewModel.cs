/*
 * Drives a remote fingerprint enrolment for one employee on a chosen controller tunnel and shows
 * its progress. doStart validates the selection, then, on a thread-pool thread, builds a
 * RequestToUploadFingerprint control command and sends it through NonSqlControlCmd.excuteCmd.
 * Progress arrives later as GetNetWorkData events handled by backgroundTreeData: the first
 * popup-label event opens a progress dialog bound to tempProBarModel, and later ones update that
 * model. A System.Threading.Timer ticks once a second, counting watingSeconds down from the
 * server's stated wait, or 180, while advancing the bar. The timer stops when the countdown
 * reaches zero or the bar reports completion. The constructor subscribes to the network event, and
 * Close removes the subscription and disposes the timer.
 */
using DalsaVo.CustomizeDataStructures;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.Events;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Module.Message;
using TorriMex.Module.Message.LogPopup;
using TorriMex.Module.Message.LogPopup.ViewModels;
using TorriMex.Module.NewAccessSystem.CustomUserControl.Model;
using TorriMex.Module.NewAccessSystem.ProgressBarRetryLogic;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Unity;
using System;
using System.Collections.Generic;
using System.Threading;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class RequestRemoteFingerInputViewModel : ChildWindowViewModelBase, IProgressBarRetryLogic
    {
        private Employee _employee;

        /// <summary>
        /// The progress model is shared by the network event handler, the timer callback and Close.
        /// It stays null until the first popup-label event arrives.
        /// </summary>
        private TextBlockProgressBarModel tempProBarModel;
        public Employee employee
        {
            get
            {
                return _employee;
            }
            set
            {
                _employee = value;
                RaisePropertyChanged("employee");
            }
        }
        /// <summary>
        /// The caption of the start button; doStart switches it to a busy text and back.
        /// </summary>
        private string _btText = "开始指纹远程录入";
        public RequestRemoteFingerInputViewModel(Employee emp)
            : base("远程指纹录入")
        {
            employee = emp;
            // The subscription lasts for the life of this window, and Close unsubscribes the same
            // handler.
            EventAggregator.GetEvent<GetNetWorkData>().Subscribe(backgroundTreeData);
        }


        public override void Close()
        {
            // While a progress bar exists and has not reached its Maximum, closing needs
            // confirmation. Declining returns before anything is unsubscribed or stopped.
            if (tempProBarModel != null && tempProBarModel.CurrentValue < tempProBarModel.Maximum)
            {
                if (!UserMessageBox.Confirm("务尚未完成，是否强制关闭？", "系统信息"))
                {
                    return;
                }
            }
            // Unsubscribing and cleanTimer end the event handling and the countdown that were
            // started for this window, before the base class closes it.
            EventAggregator.GetEvent<GetNetWorkData>().Unsubscribe(backgroundTreeData);
            cleanTimer();
            base.Close();
        }

        private void backgroundTreeData(SysaNiaMessageData data)
        {
            // Only Device3GPopEvent messages that carry desData are handled, and within them only
            // the EventPopupLabel model type; all other messages are ignored.
            if (data.desData != null && data.type == SysaniaMessageType.Device3GPopEvent)
            {
                // This branch handles a label that arrives while no progress dialog is showing: it
                // builds a fresh model and opens the dialog.
                if (data.popupEventModelType == (int)POPEVENT_MODEL_TYPE.EventPopupLabel && CommonTextBlockProgressBarViewModel.IsShowing == false)
                {
                    // The model and dialog are built on the UI dispatcher, and this handler waits
                    // for that work to return.
                    InvokeWaitOnUIDispatcher(() =>
                    {
                        tempProBarModel = new TextBlockProgressBarModel();
                        tempProBarModel.GroupTitle = data.getRegexData("GroupTitle");
                        tempProBarModel.Text = data.getRegexData("Text");
                        tempProBarModel.CancelToEnable = true;
                        tempProBarModel.ResendToEnable = true;
                        // When the bar reports completion, finishedAction calls
                        // progressFinishedCallBack, which stops the timer.
                        tempProBarModel.finishedAction += progressFinishedCallBack;
                        int temp = 0;
                        if (int.TryParse(data.getRegexData("Maximum"), out temp))
                        {
                            // The bar's Maximum gets 5 added to the server value, while
                            // serverWaitingTime keeps the raw value. For example, a Maximum of
                            // "60" gives a bar maximum of 65 and a 60-tick countdown. Fields that
                            // fail to parse keep the model's defaults.
                            tempProBarModel.Maximum = temp + 5;
                            this.serverWaitingTime = temp;
                        }
                        if (int.TryParse(data.getRegexData("Minimum"), out temp))
                        {
                            tempProBarModel.Minimum = temp;
                        }
                        if (int.TryParse(data.getRegexData("CurrentValue"), out temp))
                        {
                            tempProBarModel.CurrentValue = temp;
                        }
                        // initTimer resets the countdown from serverWaitingTime, so it comes after
                        // the Maximum parse. The first tick fires after 3000 ms and then every
                        // 1000 ms.
                        initTimer(3000, 1000, tempProBarModel);
                        this.doShowDialog<CommonTextBlockProgressBarViewModel>(
                            new Unity.Resolution.ParameterOverride("progressBarInfo", tempProBarModel),
                            new Unity.Resolution.ParameterOverride("proLogic", this));
                        // These steps run after doShowDialog returns. The timer is stopped and the
                        // employee's data reloaded; employee is then assigned to itself so its
                        // setter raises a change notification for the view.
                        this.stopTimer();
                        employee.getCurrentEmpBaiceInfo();
                        this.employee = employee;
                    });
                    // Free is set back to true after the dispatcher work returns.
                    Free = true;
                }
                else if (data.popupEventModelType == (int)POPEVENT_MODEL_TYPE.EventPopupLabel)
                {
                    if (tempProBarModel != null)
                    {
                        // Here the timer restarts before Maximum is parsed, so this restart counts
                        // from the serverWaitingTime of the previous event. The newly parsed value
                        // applies at the next reset.
                        initTimer(3000, 1000, tempProBarModel);
                        int temp = 0;
                        if (int.TryParse(data.getRegexData("Maximum"), out temp))
                        {
                            tempProBarModel.Maximum = temp + 5;
                            this.serverWaitingTime = temp;
                        }
                        if (int.TryParse(data.getRegexData("Minimum"), out temp))
                        {
                            tempProBarModel.Minimum = temp;
                        }
                        if (int.TryParse(data.getRegexData("CurrentValue"), out temp))
                        {
                            tempProBarModel.CurrentValue = temp;
                        }
                        // Later labels append their text to the open progress model instead of
                        // replacing it.
                        tempProBarModel.addTextMsg(data.getRegexData("Text"));
                    }
                    // Free is set to true even when no model exists yet.
                    Free = true;
                }
            }
        }


        public string BtText
        {
            get
            {
                return _btText;
            }
            set
            {
                _btText = value;
                RaisePropertyChanged("BtText");
            }
        }

        /// <summary>
        /// Starts true. doStart clears Free while a command is in flight; it becomes true again on
        /// failure or when a popup-label event arrives.
        /// </summary>
        private bool _isFree = true;
        public bool Free
        {
            get
            {
                return _isFree;
            }
            set
            {
                _isFree = value;
                RaisePropertyChanged("Free");
            }
        }

        #region 选择出门的因子
        /// <summary>
        /// This is the backing field for GetSrcCommand, which creates the command on first read.
        /// </summary>
        private DelegateCommand _getControllerCommand;
        //选择设备命令
        public DelegateCommand GetSrcCommand
        {
            get
            {
                if (_getControllerCommand == null)
                {
                    _getControllerCommand = new DelegateCommand(getController);
                }
                return _getControllerCommand;
            }
        }


        private AccessTunnel _srcController;
        public AccessTunnel SrcController
        {
            get
            {
                return _srcController;
            }
            set
            {
                _srcController = value;
                RaisePropertyChanged("SrcController");
            }
        }
        private void getController()
        {
            // A single-select tunnel picker restricted through lockType to A3 and B3, passed as a
            // comma-separated list of their integer values. emWI is 0 here.
            SelectNewAccessViewModel dialog = doShowDialog<SelectNewAccessViewModel>(
                new Unity.Resolution.ParameterOverride("mutileSelect", false),
                new Unity.Resolution.ParameterOverride("emWI", 0),
                new Unity.Resolution.ParameterOverride("lockType", (int)LockType.A3 + "," + (int)LockType.B3),
                new Unity.Resolution.ParameterOverride("devId", "")
                );

            // Cancelling or choosing nothing keeps the previous SrcController.
            if (dialog.SelectedList != null && dialog.SelectedList.Count > 0)
            {
                SrcController = dialog.SelectedList[0];
            }
        }
        #endregion

        #region 保存
        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(doStart);
                }
                return _saveCommand;
            }
        }

        private void doStart()
        {
            // Requires an employee with a sid of at least 1 and a controller with a non-empty
            // device name. Otherwise only an info message is shown.
            if (employee == null || employee.sid < 1 || SrcController == null || string.IsNullOrEmpty(SrcController.deviceName))
            {
                UserMessageBox.Info("请选择设备通道以及人员", "系统信息");
                return;
            }
            bool res = false;
            // The command is sent on a thread-pool thread. BtText and Free are set from that
            // thread and reach the view through their change notifications.
            System.Threading.ThreadPool.QueueUserWorkItem((s) =>
            {
                BtText = "操作中,请稍等...";
                Free = false;
                NonSqlControlCmd cmd = new NonSqlControlCmd();
                cmd.cmdType = CmdType.RequestToUploadFingerprint;
                // cmd_t carries the tunnel index, the numeric command type and the employee's
                // newCardId and newFingerId in its values clause.
                String cmd_t = string.Format("NonSqlControlCmd(TUNNEL_ID,CMD_TYPE,ICCard,fingerCRC) values({0},{1},{2},{3})",
                    SrcController.tunnelIndex,
                            (int)cmd.cmdType,
                            employee.newCardId,
                           employee.newFingerId);
                Dictionary<string, String> args = new Dictionary<string, string>();
                // The device id is passed as text with any "0x" removed. The ICCard and fingerCRC
                // arguments are fixed literals here, unlike the employee's ids in cmd_t.
                args.Add("devDid", SrcController.device.deviceId.ToString().Replace("0x", ""));
                args.Add("devSid", SrcController.device.sid.ToString());
                args.Add("cmdEnum", "1");
                args.Add("tunnelIndex", SrcController.tunnelIndex.ToString());
                args.Add("CMD_TYPE", DalsaVo.EnumToString.GetName(SysaniaMessageType.ControlCmd));
                args.Add("ICCard", "2863311530");
                args.Add("Wi", employee.sid.ToString());
                args.Add("tunnelID", SrcController.id.ToString());
                args.Add("fingerCRC", "1431655765");
                // The last argument is the command type formatted as hexadecimal.
                res = cmd.excuteCmd(cmd_t, args, DalsaVo.EnumToString.GetName(SysaniaMessageType.ControlCmd), ((CmdType)cmd.cmdType).ToString("X"));
                if (res)
                {
                    // On success only the caption is restored. Free stays false until a progress
                    // event sets it.
                    BtText = "开始指纹远程录入";
                }
                else
                {
                    // On failure the user sees an error, the button shows a retry hint and Free is
                    // set to true again.
                    UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
                    BtText = "执行失败，关闭后请重试！";
                    Free = true;
                }
            });
        }
        #endregion

        #region 进度条回调逻辑
        /// <summary>
        /// Runs the given action first, if any, then returns doRetryComm as the handler for the
        /// resend button.
        /// </summary>
        public Action<TextBlockProgressBarModel> doRetryCommAction(Action action)
        {
            if (action != null)
            {
                action();
            }
            return doRetryComm;
        }
        public void doRetryComm(TextBlockProgressBarModel progressModel)
        {
            // Resending asks for confirmation and then repeats the whole doStart flow.
            if (UserMessageBox.Confirm("确认重发远程指纹录入指令？", "系统信息"))
            {
                doStart();
            }
            // ResendToEnable is set back to true whether or not the user confirmed.
            progressModel.ResendToEnable = true;
        }

        public Action doCancelCommAction(Action action)
        {
            // Cancel adds no behaviour of its own and returns the caller's action unchanged.
            return action;
        }
        #endregion

        #region 超时处理逻辑
        /// <summary>
        /// Seconds left in the countdown; timerCallFun lowers it by one on each tick.
        /// </summary>
        private int watingSeconds
        {
            get;
            set;
        }

        /// <summary>
        /// The wait in seconds taken from the last Maximum field that parsed. It stays 0 until one
        /// does.
        /// </summary>
        private int serverWaitingTime
        {
            get;
            set;
        }

        /// <summary>
        /// 重置计数器
        /// </summary>
        public void resetWaitingTimer()
        {
            // Falls back to 180 when no positive server wait is known. For example,
            // serverWaitingTime 0 gives 180 ticks, and 45 gives 45.
            watingSeconds = serverWaitingTime > 0 ? serverWaitingTime : 180;
        }

        //计定时器
        private System.Threading.Timer timer;

        /// <param name="dueTime">
        /// 指定timer开始运行的第一次执行时间
        /// 如果指定为0，那么timer会立刻运行
        /// 如果为-1，那么timer不会开始运行
        /// </param>
        /// <param name="period">
        /// 如果为0或者-1，计时器只会运行第一次
        /// 否则就是周期性的定期运行
        /// </param>
        private void initTimer(int dueTime, int period, object state)
        {
            // The countdown is reset on every call. Any existing timer is disposed and replaced,
            // so the new state object and timings take effect.
            resetWaitingTimer();
            if (timer == null)
            {
                timer = new System.Threading.Timer(timerCallFun, state, dueTime, period);
            }
            else
            {
                timer.Dispose();
                timer = new System.Threading.Timer(timerCallFun, state, dueTime, period);
            }
        }
        /// <summary>
        /// Runs on a timer thread. Each tick with time left lowers watingSeconds, shows it in
        /// BtText2 and advances the bar by 1. At 0 the timer stops and the timeout text is shown.
        /// </summary>
        public void timerCallFun(object obj)
        {
            Console.WriteLine(string.Format("定时器调用：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            if (obj is TextBlockProgressBarModel)
            {
                var progressbar = (TextBlockProgressBarModel)obj;
                if (watingSeconds > 0 && obj is TextBlockProgressBarModel)
                {
                    watingSeconds = watingSeconds - 1;
                    progressbar.BtText2 = " " + watingSeconds + " - 关闭 ";
                    progressbar.addCurrentValue(1);
                }
                else
                {
                    // stopTimer also resets watingSeconds to the full wait.
                    stopTimer();
                    progressbar.BtText2 = " 指令执行超时 ";
                }
            }

        }
        public void progressFinishedCallBack(TextBlockProgressBarModel progressModel)
        {
            stopTimer();
        }

        /// <summary>
        /// Pauses the timer with Change(-1, -1) without disposing it. cleanTimer, called from
        /// Close, is the path that disposes it.
        /// </summary>
        public void stopTimer()
        {
            resetWaitingTimer();
            if (timer != null)
            {
                timer.Change(-1, -1);
            }
        }

        public void cleanTimer()
        {
            stopTimer();
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        #endregion

        public DalsaVo.CustomizeDataStructures.NotifyDicWithPeriodOfValidity<byte, int> tunnelIndexDicvalid;
        private void actionExpire(object state, KeyValuePair<byte, NotifyDicItem<int>> args)
        {
        }
        private void addOrRemove_ItemsChanged(object sender, DalsaVo.CustomizeDataStructures.ItemsChangedEventArgs<KeyValuePair<byte, NotifyDicItem<int>>> args)
        {
        }
    }


}
