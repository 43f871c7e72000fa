/*
 * Shows the progress of a running task in a child window fed by network messages. The constructor
 * sets the static IsShowing flag, subscribes to GetNetWorkData, and wires the model's retry and
 * cancel actions. Matching messages update the model on the UI dispatcher: they append text,
 * advance progress, and enable the cancel or resend buttons. Close asks for confirmation while
 * progress is below the maximum, then unsubscribes and clears IsShowing.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.CustomUserControl.Model;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class TextBlockProgressBarViewModel : ChildWindowViewModelBase
    {
        private Timer timer;

        public TextBlockProgressBarViewModel(TextBlockProgressBarModel progressBarInfo) :base("任务进度展示窗体")
        {
            IsShowing = true;
            this.progressBarInfo = progressBarInfo;
            this.progressBarInfo.doRetryCommAction += doRetryComm;
            this.progressBarInfo.doCancelCommAction += doCancelComm;

            EventAggregator.GetEvent<GetNetWorkData>().Subscribe(backgroundTreeData);
        }
        /// <summary>
        /// Static and shared by all instances; each constructor sets it and each completed Close
        /// clears it.
        /// </summary>
        public static bool IsShowing { get;set;}
        private object _lockOjb = new object();
        private void backgroundTreeData(SysaNiaMessageData data)
        {
            lock (_lockOjb)
            {
                // Only self-defined messages with parsed data and of the offline-test, message or
                // resend event types get through; all others are ignored.
                if(data.desData != null && data.type==TorriMex.Basic.SysaniaMessageType.SysaNiaSelfDefineData)
                {
                    if (data.popupEventModelType== EventModelType.测试离线数据 || data.popupEventModelType == EventModelType.消息类型 || data.popupEventModelType == EventModelType.重发)
                    {

                        // The update changes properties bound to the window, so it runs through
                        // the UI dispatcher rather than on the event's thread.
                        InvokeWaitOnUIDispatcher(() => 
                        {
                            updateProgressInfo(data);
                        });                    
                    }
                }
            }
        }

        private void updateProgressInfo(SysaNiaMessageData data)
        {
            // Every accepted message adds its CurrentMsg text. Only offline-test messages move the
            // bar, and only resend messages enable resending.
            progressBarInfo.addTextMsg(data.getRegexData("CurrentMsg"));
            if (data.popupEventModelType == EventModelType.测试离线数据)
            {
                int currentValue = 0;
                // A missing or non-numeric CurrentValue leaves progress unchanged. Once
                // CurrentValue reaches Maximum, for example 100 of 100, cancel is enabled.
                if (int.TryParse(data.getRegexData("CurrentValue"), out currentValue))
                {
                    progressBarInfo.addCurrentValue(currentValue);

                    if (progressBarInfo.CurrentValue >= progressBarInfo.Maximum)
                    {
                        Console.WriteLine("当前取消按钮启用");
                        progressBarInfo.CancelToEnable = true;
                    }
                }
            }
            else if (data.popupEventModelType == EventModelType.重发)
            {
                progressBarInfo.ResendToEnable = true;
            }

            Console.WriteLine(string.Format("接收到服务器消息{0} , {1}：{2}", progressBarInfo.CurrentValue, progressBarInfo.CancelToEnable, data.srcData));
        }

        public TextBlockProgressBarModel progressBarInfo { get; set; }

        private void doRetryComm(TextBlockProgressBarModel progressModel)
        {
            // The command runs on a thread-pool thread so the UI stays responsive. A failure is
            // reported through msgCall.
            ThreadPool.QueueUserWorkItem((s) =>
            {
                NonSqlControlCmd controlCmd = new NonSqlControlCmd();
                controlCmd.cmdType = CmdType.SendPri;
                Dictionary<string, string> cmdDic = new Dictionary<string, string>();
                String descStr = String.Format("");
                cmdDic.Add("msgUniqueID", "");
                cmdDic.Add("cmdType", "下发个人权限");
                cmdDic.Add("tunnelID", "");
                bool isSuccess = controlCmd.excuteCmd(descStr, cmdDic, SysaniaMessageType.进度包.GetName(), CmdType.SendPri.ToString("X"));
                if (!isSuccess)
                {
                    UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
                }
            });
        }
        private void doCancelComm()
        {
            Close();
        }

        /// <summary>
        /// 关闭窗体事件
        /// </summary>
        public override void Close()
        {
            // Closing before CurrentValue reaches Maximum needs confirmation. Declining returns
            // with the window open and the subscription kept.
            if (progressBarInfo.CurrentValue < progressBarInfo.Maximum)
            {
                if (!UserMessageBox.Confirm("下发任务尚未完成，是否强制关闭？", "系统信息"))
                {
                    return;
                }
            }

            base.Close();
            // Unsubscribing stops later messages from updating this model after the window has
            // closed.
            EventAggregator.GetEvent<GetNetWorkData>().Unsubscribe(this.backgroundTreeData);
            IsShowing = false;
            timer?.Change(Timeout.Infinite, Timeout.Infinite);
            timer?.Dispose();
        }
    }
}
