/*
 * Drives a small call window for one IPPhone. The call is either outgoing (state Calling at
 * construction) or incoming and waiting to be answered. The constructor hooks the phone's
 * stateChanged callback, and doLoading places an outgoing call and starts a one-second timer.
 * State changes update the status text, start the talk clock or close the window. Close hangs up
 * unless the far side already did, publishes ClosePhone, detaches the callback and disposes the
 * timer.
 */
using System;
using TorriMex.Common;
using Microsoft.Practices.Prism.Commands;
using TorriMex.ServiceOperation.Phone;
using TorriMex.Module.Message;
using System.Windows.Forms;
using DalsaVo;
using TorriMex.Common.Events.Application;
namespace TorriMex.Module.MainFrame.ViewModels
{
    public class PhoneViewModel : ChildWindowViewModelBase
    {
        
        /// <summary>
        /// True for outgoing calls and after acceptCall. hangup uses it to choose between ending
        /// the call and rejecting it.
        /// </summary>
        public bool Call = false;
        /// <summary>
        /// Caption of the hang-up button. An incoming call starts with the reject caption, and
        /// acceptCall switches it back.
        /// </summary>
        string _title = "结束通话";
        IPPhone currentPhone;
        Timer timer;

        /// <summary>
        /// MinValue means talking has not started yet. Timer_Tick shows nothing until stateChanged
        /// records the start time.
        /// </summary>
        DateTime startTime = DateTime.MinValue;
        public PhoneViewModel(IPPhone phone):base(WindowNames.AnswerCall)
        {
            currentPhone = phone;
            // This assignment replaces any earlier handler on the phone; Close sets it back to
            // null.
            currentPhone.stateChanged = stateChanged;
            if (phone.state == PhoneState.Calling)
            {
                AnswerButtonVisible = false;
                Call = true;
            }
            else
            {
                AnswerButtonVisible = true;
                _title = "拒接";
            }
            CallStatus = EnumToString.GetName(currentPhone.state);
            CallerName = phone.currentDev.deviceName;
            timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += Timer_Tick;
            HungupButtonVisible = true;
        }
        protected override void doLoading()
        {
            if (currentPhone.state == PhoneState.Calling)
            {
                // The outgoing call is placed only once the window loads. On failure the window
                // closes straight away.
                if (!IPPhoneCenterManagement.Instance.PhoneCenter.call(currentPhone))
                {
                    UserMessageBox.Error("打开呼叫失败！", "错误");
                    Close();
                }
            }
            timer.Enabled = true;
            base.doLoading();
        }
        public string HungTitle
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged("HungTitle");
            }
        }
        public override int Top
        {
            get
            {
                // Places the window near the bottom-right corner of the primary screen's working
                // area. For example, a 1920x1040 working area gives left 1670 and top 840.
                return Screen.PrimaryScreen.WorkingArea.Height - 200;
            }
        }

        public override int Left
        {
            get
            {
                return Screen.PrimaryScreen.WorkingArea.Width - 250;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (startTime != DateTime.MinValue)
            {
                if (currentPhone.state == PhoneState.Talking)
                {
                    // Hours ignore whole days, so 3725 seconds shows as 01:02:05, and a call
                    // longer than 24 hours wraps around.
                    TimeSpan ts = DateTime.Now - startTime;
                    Duration = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                }
            }
        }

        void stateChanged(PhoneState state)
        {
            CallStatus = EnumToString.GetName(state);
            // Only Close is wrapped in InvokeWaitOnUIDispatcher; CallStatus and startTime are set
            // directly.
            if (state == PhoneState.Hungup)
                this.InvokeWaitOnUIDispatcher(() =>
                {
                    Close();
                });
            else if (state == PhoneState.Talking)
            {
                startTime = DateTime.Now;
            }
            else if (state == PhoneState.OtherHungup)
            {
                // The far side has already ended the call, so Close must not send a hangup or a
                // reject.
                NeedHungup = false;
                this.InvokeWaitOnUIDispatcher(() =>
                {
                    Close();
                });
            }
        }
        bool _HungupButtonVisible;
        public bool HungupButtonVisible
        {
            get { return _HungupButtonVisible; }
            set { _HungupButtonVisible = value; RaisePropertyChanged("HungupButtonVisible"); }
        }
        bool _AnswerButtonVisible;
        public bool AnswerButtonVisible
        {
            get { return _AnswerButtonVisible; }
            set { _AnswerButtonVisible = value; RaisePropertyChanged("AnswerButtonVisible"); }
        }
        string _CallStatus;
        public string CallStatus
        {
            get { return _CallStatus; }
            set { _CallStatus = value; RaisePropertyChanged("CallStatus"); }
        }
        string _callerName = string.Empty;
        public string CallerName
        {
            get { return _callerName; }
            set { _callerName = value; RaisePropertyChanged("CallerName"); }
        }
        public string _Duration = "00:00:00";
        public string Duration { get { return _Duration; } set { _Duration = value; RaisePropertyChanged("Duration"); } }

        DelegateCommand _acceptCallCommand;
        public DelegateCommand AcceptCallCommand
        {
            get
            {
                if (_acceptCallCommand == null)
                    _acceptCallCommand = new DelegateCommand(acceptCall);
                return _acceptCallCommand;
            }
        }
        DelegateCommand _hangupCallCommmand;
        public DelegateCommand HangupCallCommand
        {
            get
            {
                if (_hangupCallCommmand == null)
                {
                    _hangupCallCommmand = new DelegateCommand(Hangup);
                }
                return _hangupCallCommmand;
            }
        }

        public override void Close()
        {
            // NeedHungup stays true except after OtherHungup, so after the Hangup command this
            // runs hangup a second time. For an incoming call the state is already Hungup by then,
            // so reject is not sent again.
            if(NeedHungup)
                hangup();

         
            EventAggregator.GetEvent<ClosePhone>().Publish(null);
            // Detaching the callback stops later state changes from reaching a closed window.
            currentPhone.stateChanged = null;
            if (timer != null)
                timer.Dispose();

            base.Close();
        }
        bool NeedHungup = true;

        private void Hangup()
        {
            hangup();
            Close();
        }
        void hangup()
        {
            // Outgoing or answered calls are ended with hungup. An unanswered incoming call is
            // rejected only while its state is still Queue, and any other state sends nothing. In
            // every case the state is then set to Hungup locally.
            if (Call)
            {
                IPPhoneCenterManagement.Instance.PhoneCenter.hungup();
            }
            else
            {
                if (currentPhone.state == PhoneState.Queue)
                {
                    IPPhoneCenterManagement.Instance.PhoneCenter.reject();
                }
            }
            currentPhone.state = PhoneState.Hungup;
           
        }

        private void acceptCall()
        {
            // Call is set so that a later hang-up ends the live call rather than rejecting it.
            IPPhoneCenterManagement.Instance.PhoneCenter.answerCall(currentPhone);
            Call = true;
            AnswerButtonVisible = false;
            HungTitle = "结束通话";
        }
    }
}
