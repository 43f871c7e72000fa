/*
 * Runs one SIP audio call in a window. An outgoing call starts in InitCalling; an incoming one
 * starts in InitInComingCalling and is taken by acceptCall. Once the remote SDP is known, both
 * paths reach startTalking, which marks the call Active and starts a one-second timer that updates
 * Duration. createSdp builds the local SDP for both the INVITE and the 200 OK. Close is the one
 * exit: it rejects or cancels whatever is still pending, stops the timer and marks the call
 * Disposed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DalsaVo;
using LumiSoft.Net;
using LumiSoft.Net.Media.Codec.Audio;
using LumiSoft.Net.RTP;
using LumiSoft.Net.SDP;
using LumiSoft.Net.SIP.Message;
using LumiSoft.Net.SIP.Stack;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Call window of the SIP intercom: places a call or answers an incoming INVITE, offering the
    /// audio codecs SipUtils supports on a local RTP session.
    /// </summary>
    public class AnswerCallViewModel : ChildWindowViewModelBase
    {
        private readonly SIP_Stack stack;
        private readonly RTP_Session rtpSession;
        private readonly Timer timer;
        /// <summary>
        /// Holds an incoming INVITE while it is unanswered. acceptCall clears it, so Close rejects
        /// only calls that were never answered.
        /// </summary>
        private SIP_ServerTransaction incoming;
        private SDP_Message offer;
        private SIP_RequestSender outgoing;
        private SIP_CallState state;
        /// <summary>
        /// Stays DateTime.MinValue until talking starts. Close uses that to tell an outgoing call
        /// that can still be cancelled.
        /// </summary>
        private DateTime startTime;
        private string _callerName = string.Empty;
        private string _callStatus;
        private string _duration = "00:00:00";
        private string _hungTitle = "结束通话";
        private bool _answerButtonVisible;
        private DelegateCommand _acceptCallCommand;
        private DelegateCommand _hangupCallCommand;

        public AnswerCallViewModel(SIP_Stack stack) : base(WindowNames.AnswerCall)
        {
            this.stack = stack;
            // Without a stack no RTP session is created, and initSuccess stays false.
            if (stack != null)
                rtpSession = SipUtils.Instance.CreateRtpSession(new RTP_MultimediaSession());
            initSuccess = rtpSession != null;
            timer = new Timer();
            timer.Interval = 1000;
            // Example: 1 h 2 min 5 s after startTime shows 01:02:05. Only ts.Hours is used, so
            // whole days are dropped.
            timer.Tick += (s, e) =>
            {
                TimeSpan ts = DateTime.Now - startTime;
                Duration = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            };
        }

        public bool initSuccess { get; private set; }

        public bool Disposed
        {
            // Close sets this at its end and checks it on entry, so a second Close returns at
            // once.
            get { return state == SIP_CallState.Disposed; }
        }

        public string CallerName
        {
            get { return _callerName; }
            set { _callerName = value; RaisePropertyChanged("CallerName"); }
        }

        public string CallStatus
        {
            get { return _callStatus; }
            set { _callStatus = value; RaisePropertyChanged("CallStatus"); }
        }

        public string Duration
        {
            get { return _duration; }
            set { _duration = value; RaisePropertyChanged("Duration"); }
        }

        public string HungTitle
        {
            get { return _hungTitle; }
            set { _hungTitle = value; RaisePropertyChanged("HungTitle"); }
        }

        public bool AnswerButtonVisible
        {
            get { return _answerButtonVisible; }
            set { _answerButtonVisible = value; RaisePropertyChanged("AnswerButtonVisible"); }
        }

        public bool HungupButtonVisible
        {
            get { return true; }
        }

        public DelegateCommand AcceptCallCommand
        {
            get
            {
                if (_acceptCallCommand == null)
                    _acceptCallCommand = new DelegateCommand(acceptCall);
                return _acceptCallCommand;
            }
        }

        public DelegateCommand HangupCallCommand
        {
            get
            {
                // Hang-up, reject and cancel are all the same action: Close.
                if (_hangupCallCommand == null)
                    _hangupCallCommand = new DelegateCommand(Close);
                return _hangupCallCommand;
            }
        }

        private void setState(SIP_CallState newState)
        {
            state = newState;
            CallStatus = newState.ToString();
        }

        /// <summary>
        /// Sends an INVITE with our audio offer to the callee.
        /// </summary>
        public void InitCalling(SIP_t_NameAddress to)
        {
            CallerName = to.ToString();
            setState(SIP_CallState.Calling);
            // The From address is the AOR of the stack's first registration, so at least one
            // registration must exist before calling.
            SIP_Request invite = stack.CreateRequest(SIP_Methods.INVITE, to,
                new SIP_t_NameAddress("", AbsoluteUri.Parse("sip:" + stack.Registrations[0].AOR)));
            invite.ContentType = "application/sdp";
            invite.Data = Encoding.UTF8.GetBytes(createSdp(SipUtils.Instance.supportCodes, RTP_StreamMode.SendRecv));
            outgoing = stack.CreateRequestSender(invite);
            // Responses can arrive off the UI thread, so they are handed to the UI dispatcher
            // before any bound property changes.
            outgoing.ResponseReceived += (s, e) => InvokeOnUIDispatcher(() => responseReceived(e.Response));
            try
            {
                outgoing.Start();
            }
            catch (Exception ex)
            {
                // A failed start is logged and shown as Terminated, but the window stays open
                // until the user hangs up.
                Logger.Exception("SIP 呼叫失败", ex);
                setState(SIP_CallState.Terminated);
            }
        }

        private void responseReceived(SIP_Response response)
        {
            // Example: 180 Ringing is ignored, 200 OK starts talking with the callee's SDP, and
            // 486 Busy Here ends as Terminated.
            if (response.StatusCode >= 200 && response.StatusCode < 300)
                startTalking(SDP_Message.Parse(Encoding.UTF8.GetString(response.Data)));
            else if (response.StatusCode >= 300)
                setState(SIP_CallState.Terminated);
        }

        /// <summary>
        /// Shows an incoming INVITE until it is answered or rejected.
        /// </summary>
        public void InitInComingCalling(SIP_ServerTransaction tr)
        {
            incoming = tr;
            offer = SDP_Message.Parse(Encoding.UTF8.GetString(tr.Request.Data));
            CallerName = SipUtils.Instance.GetSdpHost(offer, offer.MediaDescriptions[0]);
            AnswerButtonVisible = true;
            HungTitle = "拒接";
            setState(SIP_CallState.Incoming);
        }

        /// <summary>
        /// Answers with 200 OK and the first offered audio stream we can decode.
        /// </summary>
        private void acceptCall()
        {
            // Answers with the first offered media that SipUtils can support. If none qualifies,
            // nothing is sent and the call stays Incoming.
            foreach (SDP_MediaDescription media in offer.MediaDescriptions)
            {
                if (SipUtils.Instance.CanSupportMedia(media))
                {
                    SIP_Response ok = stack.CreateResponse(SIP_ResponseCodes.x200_Ok, incoming.Request);
                    ok.ContentType = "application/sdp";
                    // The answer lists only our codecs that match this media, in the stream mode
                    // SipUtils derives from the offer.
                    ok.Data = Encoding.UTF8.GetBytes(createSdp(SipUtils.Instance.GetOurSupportedAudioCodecs(media), SipUtils.Instance.GetRtpStreamMode(offer, media)));
                    incoming.SendResponse(ok);
                    // Cleared before talking starts, so Close will not send a 600 reject on a call
                    // that was answered.
                    incoming = null;
                    AnswerButtonVisible = false;
                    HungTitle = "结束通话";
                    startTalking(offer);
                    return;
                }
            }
        }

        private void startTalking(SDP_Message remote)
        {
            setState(SIP_CallState.Active);
            // A remote hold replaces the Active text, but the call state and timer still start.
            if (SipUtils.Instance.IsRemotePartyHolding(remote))
                CallStatus = "对方保持通话";
            startTime = DateTime.Now;
            timer.Enabled = true;
        }

        /// <summary>
        /// Our SDP: one audio stream on the RTP session's port (its public one when NAT is handled).
        /// </summary>
        private string createSdp(Dictionary<int, AudioCodec> codecs, RTP_StreamMode mode)
        {
            string host = rtpSession.LocalEP.IP.ToString();
            // The bare m= line is parsed only to get a media description HandleNAT can adjust. Its
            // port, possibly replaced, is what gets written.
            SDP_MediaDescription media = SDP_Message.Parse(string.Format("m=audio {0} RTP/AVP {1}",
                rtpSession.LocalEP.RtpEP.Port, string.Join(" ", codecs.Keys))).MediaDescriptions[0];
            if (SipUtils.Instance.HandleNAT(media, rtpSession))
                host = media.Connection.Address;
            StringBuilder sdp = new StringBuilder();
            // The tick count serves as the session id, the version is 1, and the chosen host is
            // used both as origin and as connection address. t=0 0 marks an unbounded session.
            sdp.AppendFormat("v=0\r\no=- {0} 1 IN IP4 {1}\r\ns=TorriMex\r\nc=IN IP4 {1}\r\nt=0 0\r\n", DateTime.Now.Ticks, host);
            sdp.AppendFormat("m=audio {0} RTP/AVP {1}\r\n", media.Port, string.Join(" ", codecs.Keys));
            foreach (KeyValuePair<int, AudioCodec> codec in codecs)
                sdp.AppendFormat("a=rtpmap:{0} {1}/8000\r\n", codec.Key, codec.Value.Name);
            foreach (SDP_Attribute a in media.Attributes)
                sdp.AppendFormat("a={0}:{1}\r\n", a.Name, a.Value);
            // SendOnly is written as recvonly and ReceiveOnly as sendonly, so mode is read as the
            // other side's direction. Any other mode gives sendrecv.
            sdp.Append(mode == RTP_StreamMode.SendOnly ? "a=recvonly\r\n" : mode == RTP_StreamMode.ReceiveOnly ? "a=sendonly\r\n" : "a=sendrecv\r\n");
            return sdp.ToString();
        }

        /// <summary>
        /// Rejects an unanswered incoming call, cancels an unanswered outgoing one, then closes.
        /// </summary>
        public override void Close()
        {
            // A second Close, for example from both the window and the hang-up command, does
            // nothing.
            if (state == SIP_CallState.Disposed)
                return;
            setState(SIP_CallState.Terminating);
            try
            {
                // An unanswered incoming call is refused with 600 Busy Everywhere, and an outgoing
                // call that never started talking is cancelled. An active call gets no SIP message
                // here.
                if (incoming != null)
                    incoming.SendResponse(stack.CreateResponse(SIP_ResponseCodes.x600_Busy_Everywhere, incoming.Request));
                else if (outgoing != null && startTime == DateTime.MinValue)
                    outgoing.Cancel();
            }
            catch (Exception ex)
            {
                // Signalling errors are only logged, so the timer and window are still shut down.
                Logger.Exception("SIP 挂断失败", ex);
            }
            timer.Dispose();
            // Set directly rather than through setState, so CallStatus keeps showing Terminating.
            state = SIP_CallState.Disposed;
            base.Close();
        }
    }
}
