/*
 * Speaks alarm text through one shared instance, using either the .NET SpeechSynthesizer or an
 * SpVoice, as AppConfig.Instance.ttsType selects. The public doPlay and doPlayCenterVerify pass
 * device events and center requests to two separate SingleThreadHandler objects. Each handler's
 * doHandlerAction, set in the constructor, builds the sentence and calls the private string
 * doPlay. That method holds lockOBJ while speaking, so text from both handlers never overlaps in
 * one Speak call.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Event;
using SpeechLib;
using System;
using System.Runtime.InteropServices;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// 语音播放器（单例）
    /// </summary>
    public class SpeechLibPlayer
    {
        /// <summary>
        /// SpeechLib语音播放器
        /// </summary>
        private SpVoice spVoice;
        /// <summary>
        /// .net的语音播放器
        /// </summary>
        private System.Speech.Synthesis.SpeechSynthesizer speach;
        /// <summary>
        /// 音量
        /// </summary>
        private int volume = 100;

        /// <summary>
        /// True starts speech asynchronously instead of blocking until it finishes; stop cancels
        /// the .NET synthesizer only when this is set.
        /// </summary>
        private bool asc = false;
        /// <summary>
        /// Passed to SpVoice.Rate, where zero is the engine's normal speaking rate.
        /// </summary>
        private int rate = 0;

        /// <summary>
        /// Created by the static initializer; the private constructor keeps this the only instance.
        /// </summary>
        public static readonly SpeechLibPlayer Instance = new SpeechLibPlayer();

        private SingleThreadHandler<DeviceWithEvent> singeHnadler = null;
        private SingleThreadHandler<CenterConfirmInfo> centerHnadler = null;
        private readonly object lockOBJ = new object();
        /// <summary>
        /// 构造
        /// </summary>
        private SpeechLibPlayer()
        {
            initVoice();
            singeHnadler = new SingleThreadHandler<DeviceWithEvent>();
            centerHnadler = new SingleThreadHandler<CenterConfirmInfo>();
            centerHnadler.doHandlerAction = (ev) => {
                doPlay(string.Format("{0} 请求中心授权",ev.DeviceName));
            };
            singeHnadler.doHandlerAction = (ev) => {
                try {
                    string name = ev.device.deviceName;
                    // Nothing is spoken unless the device has unhandled events, voice is on and
                    // the voice type is EventAlarm; Important events also need
                    // switchImportantVoice. Each event is spoken as "device name,event name", and
                    // any exception here is swallowed.
                    if (ev.unhandledEvent.Count > 0 && EnvironmentInfo.switchVoice && EnvironmentInfo.voiceType == Basic.AlarmType.EventAlarm)
                    {
                        foreach (var item in ev.unhandledEvent.Values)
                        {
                            if (item.sysaniaEvent.eventLevel == EventLevel.Important)
                            {
                                if (EnvironmentInfo.switchImportantVoice)
                                    doPlay(string.Format("{0},{1}", name, item.sysaniaEvent.eventName));
                            }
                            else
                                doPlay(string.Format("{0},{1}", name, item.sysaniaEvent.eventName));
                        }
                    }
                }
                 catch
                { }
              
            };
        }

        /// <summary>
        /// 初始化播放器
        /// </summary>
        private void initVoice()
        {
            try
            {
                // Only the engine that matches ttsType is created; a failure is logged and leaves
                // its field null, so doPlay and stop call initVoice again on their next use.
                if (AppConfig.Instance.ttsType == Basic.TTSType.Baidu) speach = new System.Speech.Synthesis.SpeechSynthesizer();
                else
                {
                    spVoice = (SpVoice)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("96749377-3391-11D2-9EE3-00C04F797396")));
                    spVoice.Volume = volume;
                    spVoice.Rate = rate;
                    spVoice.Voice = spVoice.GetVoices(string.Empty, string.Empty).Item(0);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception("TTS初始化失败", ex);
           
            }
        }
        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="dev"></param>
        public void doPlay(DeviceWithEvent dev)
        {
            if (dev != null)
                singeHnadler.handleOjbect(dev);
        }
        /// <summary>
        /// 报讯授权信息
        /// </summary>
        /// <param name="cc"></param>
        public void doPlayCenterVerify(CenterConfirmInfo cc)
        {
            if(cc!=null)
                centerHnadler.handleOjbect(cc);
        }
   
        /// <summary>
        /// 播放字符串
        /// </summary>
        /// <param name="obj"></param>
        private void doPlay(object obj)
        {
            // The lock spans the whole Speak call, so a blocking call makes any second caller wait
            // until the first sentence ends; blank or whitespace text is skipped.
            lock (lockOBJ)
            {
                if (AppConfig.Instance.ttsType == Basic.TTSType.Baidu)
                {
                    if (speach == null) initVoice();
                    if (!string.IsNullOrWhiteSpace(obj.ToString()))
                    {
                        if (asc) speach.SpeakAsync(obj.ToString());
                        else speach.Speak(obj.ToString());
                    }
                }
                else
                {
                    if (spVoice == null) initVoice();

                    if (!string.IsNullOrWhiteSpace(obj.ToString()))
                    {
                        // SVSFPurgeBeforeSpeak drops any speech still queued or playing on this
                        // SpVoice before the new text starts.
                        if (asc) spVoice.Speak(obj.ToString(), SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
                        else spVoice.Speak(obj.ToString(), SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
                    }
                }
            }
        }

        public void stop()
        {
            if (AppConfig.Instance.ttsType == Basic.TTSType.Baidu)
            {
                if (speach == null) initVoice();
                if (asc)
                    speach.SpeakAsyncCancelAll();
            }
            else
            {
                if (spVoice == null) initVoice();
                // Speaking an empty string with the purge flag cuts off whatever SpVoice is
                // saying; this path ignores asc and does not take lockOBJ.
                spVoice.Speak("", SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
            }
            }
    }
}
