/*
 * Plays alert sounds through one shared MediaElement, choosing the file by how urgent the latest
 * event is. doLoad must supply the element first; until then Play only logs and returns. A
 * one-second timer clears bPlay once automatic stopping is allowed, no emergency is playing and
 * the last important event is at least a minute old. doEnded rewinds the element while bPlay is
 * still set.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.IO;
using System.Threading;
using System.Windows.Controls;
using TorriMex.Common.Events.Application;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// 语音文件播放
    /// </summary>
    public class PlayAudioViewModel
    {
        public static readonly PlayAudioViewModel Instance = new PlayAudioViewModel();

        private MediaElement host;
        Timer timer = null;
        /// <summary>
        /// Guards bPlay together with the Source change in Play, and the flag reset in
        /// autoStopPlay.
        /// </summary>
        private readonly object sound = new object();
        /// <summary>
        /// Time of the latest important event, set by startPlay; both the timer and startPlay
        /// measure one minute from it.
        /// </summary>
        private DateTime importeventTime = DateTime.Now;
        private string strImportant = Path.Combine(EnvironmentInfo.audioFilePath, "ImportantEventAudio.wav");
        private string strEmergency = Path.Combine(EnvironmentInfo.audioFilePath, "EmergencyEventAudio.wav");

        public PlayAudioViewModel()
        {
            // Starts immediately and fires every 1000 ms; System.Threading.Timer runs CheckStatus
            // on a thread-pool thread.
            timer = new Timer(CheckStatus, null, 0, 1000);
        }

        void CheckStatus(object state)
        {
            // Emergencies and loops started with automatic stopping disabled are never ended here.
            // Only the flag is cleared; the element itself is not stopped.
            if (allowAutomaticStop && bPlay && !bEmergency && new TimeSpan(DateTime.Now.Ticks - importeventTime.Ticks).TotalMinutes >= 1)
            {
                autoStopPlay();
            }
        }

        public bool bPlay = false;
        private bool bEmergency = false;
        private bool allowAutomaticStop = true;

        public void doLoad(MediaElement host)
        {
            this.host = host;
        }

        /// <summary>
        /// 开始播放
        /// </summary>
        public void startPlay(bool emergency, DateTime maxTime)
        {
            // An emergency plays the emergency file unless one is already playing. An important
            // event records maxTime and plays the important file only if maxTime is under a minute
            // old. While something is playing, it does so only if the current sound is an
            // emergency, which it then replaces. For example, with nothing playing, a maxTime 30
            // seconds ago plays the file and 90 seconds ago plays nothing.
            if (emergency)//优先级最高的告警
            {
                if (bPlay)
                {
                    if (!bEmergency)
                        Play(strEmergency);
                }
                else
                {
                    Play(strEmergency);
                }
            }
            else
            {
                importeventTime = maxTime;
                if (bPlay)
                {
                    if (bEmergency)//由紧急切换到重要事件
                    {
                        if (new TimeSpan(DateTime.Now.Ticks - importeventTime.Ticks).TotalMinutes < 1)//一分钟内的没有停止播放
                        {
                            Play(strImportant);
                        }
                    }
                }
                else
                {
                    if (new TimeSpan(DateTime.Now.Ticks - importeventTime.Ticks).TotalMinutes < 1)//一分钟内的没有停止播放
                    {
                        Play(strImportant);
                    }
                }
            }
            bEmergency = emergency;
        }

        /// <summary>
        /// 播放结束
        /// </summary>
        public void doEnded()
        {
            // Rewinds to the start only while bPlay is still set.
            if (host != null)
            {
                if (bPlay)
                {
                    host.Position = new TimeSpan();
                }
            }
        }
        /// <summary>
        /// 停止播放
        /// </summary>
        private void autoStopPlay()
        {
            // Clears the flag only; callers that need silence also stop the host.
            if (bPlay)
            {
                lock (sound)
                {
                    bPlay = false;
                }
            }
        }

        public void stopPlay()
        {
            // Does nothing when no sound is flagged or when a loop was started with automatic
            // stopping disabled. Otherwise it clears the flag and stops the element, logging any
            // failure.
            if (bPlay && allowAutomaticStop)
            {
                autoStopPlay();
                try
                {
                    host.Stop();
                    allowAutomaticStop = true;
                }
                catch (Exception ex)
                {
                    Logger.Exception("监控声音停止", ex);
                }
            }
        }
        /// <summary>
        /// 开始播放警告声音
        /// </summary>
        public void startPlay()
        {
            // Marks the sound as an emergency, so the timer won't stop it.
            Play(strEmergency);
            bEmergency = true;
        }

        /// <summary>
        /// 外部调用播放语音
        /// </summary>
        /// <param name="filename"></param>
        public void Play(string filename)
        {
            // A missing file raises SysaniaException carrying the file name, while a missing host
            // only logs. The flag and Source are set under the lock, then playback starts, and any
            // exception is logged.
            if (File.Exists(filename))
            {
                if (host == null)
                {
                    Logger.Debug("播放声音的媒体设备是null");
                    return;
                }
                lock (sound)
                {
                    bPlay = true;
                    host.Source = new Uri(filename);
                }
                try
                {
                    host.Play();
                }
                catch (Exception ex)
                {
                    Logger.Exception("监控声音播放", ex);
                }
            }
            else throw new SysaniaException("找不到语音文件", new Exception(filename));
        }

        public void startLoopPlay(string filename, bool allowAutomaticStop)
        {
            // Passing false keeps both the timer and stopPlay from ending this sound; stopAutoPlay
            // restores the flag and stops it.
            this.allowAutomaticStop = allowAutomaticStop;
            Play(filename);
        }


        /// <summary>
        /// 停止播放循环声音
        /// </summary>
        public void stopAutoPlay()
        {
            // Unlike stopPlay, this ignores allowAutomaticStop, resets it to true and always stops
            // the element.
            allowAutomaticStop = true;
            autoStopPlay();
            host.Stop();
        }
    }
}
