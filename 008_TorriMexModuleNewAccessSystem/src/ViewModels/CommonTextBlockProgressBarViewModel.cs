/*
 * Shows a progress window that fills from network push messages. The constructor wires the model's
 * retry and cancel actions to the retry logic and subscribes backgroundTreeData to GetNetWorkData.
 * Each accepted message is passed, under a lock, to the UI dispatcher, where updateProgressInfo
 * appends its text and moves the bar. Close asks for confirmation while the bar is below its
 * maximum, and only after that does it unsubscribe and clear the shared IsShowing flag.
 */
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.CustomUserControl.Model;
using TorriMex.Module.NewAccessSystem.ProgressBarRetryLogic;
using System;
using System.Threading;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class CommonTextBlockProgressBarViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Static, so one flag is shared by every instance: it is set true when any window is built
        /// and false when one closes.
        /// </summary>
        public static bool IsShowing { get; set; }
        public CommonTextBlockProgressBarViewModel(TextBlockProgressBarModel progressBarInfo, IProgressBarRetryLogic proLogic)
            : base("任务进度展示窗体")
        {
            _lockOjb = new object();
            IsShowing = true;
            this.progressBarInfo = progressBarInfo;
            this.progressBarInfo.doRetryCommAction += proLogic.doRetryCommAction(null);
            // The cancel action is built from this.Close, so cancelling goes through the same
            // unfinished-task confirmation as closing the window.
            this.progressBarInfo.doCancelCommAction += proLogic.doCancelCommAction(this.Close);
            this.EventAggregator.GetEvent<GetNetWorkData>().Subscribe(backgroundTreeData);
        }

        #region 刷新实时数据

        Object _lockOjb;

        private void backgroundTreeData(SysaNiaMessageData data)
        {
            // Serializes messages arriving from the event, so they are handed to the dispatcher
            // one at a time in arrival order.
            lock (_lockOjb)
            {
                if (data.desData != null)
                {
                    if (data.type == SysaniaMessageType.pushMessage)
                    {
                        // Only these five popup types are handled; DeviceUpload and UpdateFirmware
                        // pass this filter, but updateProgressInfo only adds their text.
                        if (data.popupEventModelType == ModelPopUpType.Download 
                            || data.popupEventModelType == ModelPopUpType.DeviceDownload 
                            || data.popupEventModelType == ModelPopUpType.DeviceUpload
                            || data.popupEventModelType == ModelPopUpType.UpdateFirmware
                            || data.popupEventModelType == ModelPopUpType.ENConnectTest)
                        {
                            InvokeWaitOnUIDispatcher(() =>
                             {
                                 updateProgressInfo(data);
                             });
                        }
                    }
                }
            }
        }

        private void updateProgressInfo(SysaNiaMessageData data)
        {

            // Text is appended for every accepted message, before the type-specific branch below.
            this.progressBarInfo.addTextMsg(data.getRegexData("Text"));

            if (data.popupEventModelType == ModelPopUpType.Download)
            {
                int i = 0;
                // A CurrentValue that does not parse as an int, such as an empty match, leaves the
                // bar unchanged.
                if (int.TryParse(data.getRegexData("CurrentValue"), out i))
                {
                    this.progressBarInfo.addCurrentValue(i);
                }
                return;
            }
            else if (data.popupEventModelType == ModelPopUpType.DeviceDownload)
            {
                int i = 0;
                if (int.TryParse(data.getRegexData("CurrentValue"), out i))
                {
                    this.progressBarInfo.addCurrentValue(i);
                }
                return;
            }
            //完成
            else if (data.popupEventModelType == ModelPopUpType.ENConnectTest)
            {
                // A finished connection test enables resend and jumps the bar to Maximum, which
                // also lets Close skip its confirmation.
                this.progressBarInfo.ResendToEnable= true;
                this.progressBarInfo.addCurrentValue(this.progressBarInfo.Maximum);
                return;
            }
        }
        #endregion

        #region 属性
        public TextBlockProgressBarModel progressBarInfo { get; set; }
        #endregion

       

        public override void Close()
        {
            if (this.progressBarInfo.CurrentValue < this.progressBarInfo.Maximum)
            {
                // Declining returns before unsubscribing, so the window keeps receiving progress
                // updates.
                if (!UserMessageBox.Confirm("务尚未完成，是否强制关闭？","系统信息"))
                {
                    return;
                }
            }
            this.EventAggregator.GetEvent<GetNetWorkData>().Unsubscribe(backgroundTreeData);//注销掉订阅
            IsShowing = false;
            disposeTimer();
            base.Close();
        }

        #region 定时请求数据
        private Timer timer;
        private void disposeTimer()
        {
            timer?.Change(-1, -1);
            timer?.Dispose();
        }
        #endregion

    }
}
