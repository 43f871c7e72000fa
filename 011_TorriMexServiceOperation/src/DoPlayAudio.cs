/*
 * Plays looping alarm sounds through the Win32 PlaySound call, and the emergency sound takes
 * priority over the important-event sound. startPlay picks the file and decides under the sound
 * lock whether to start it, then records bPlay and bEmergency. A one-second timer calls
 * CheckStatus, which stops non-emergency playback once the latest important-event time is a minute
 * or more old. stopPlay ends any sound, and the parameterless startPlay plays the emergency file
 * as a test.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using DalsaVo;
using System.Threading;
using TorriMex.Basic;


namespace TorriMex.ServiceOperation
{
    public class DoPlayAudio
    {
        /// <summary>  
        /// 播放参数  
        /// </summary>  
        [Flags]
        public enum PlaySoundFlags : int
        {
            // play synchronously (default)  
            SND_SYNC = 0x0000,
            // play asynchronously  
            SND_ASYNC = 0x0001,
            // silence (!default) if sound not found  
            SND_NODEFAULT = 0x0002,
            // loop the sound until next sndPlaySound  
            SND_LOOP = 0x0008,
            // don't stop any currently playing sound  
            SND_NOSTOP = 0x0010,
            // don't wait if the driver is busy  
            SND_NOWAIT = 0x00002000,
            // name is a file name  
            SND_FILENAME = 0x00020000,
            // name is a resource name or atom  
            SND_RESOURCE = 0x00040004,  
        }  
         /// <summary>  
        /// 声音播放窗口api函数  
        /// </summary>  
        /// <param name="szSound"> 文件名</param>  
        /// <param name="hMod">程序或 DLL 的实例句柄，仅在 fdwSound 中指定 SND_RESOURCE 标志时使用</param>  
        /// <param name="flags"> 符合上面描述的 SND_* 常数的值。要检验哪一个声音播放参数被设置，试验这些位中的每一个  for  each  of  these  bits.</param>  
        /// <returns></returns>  
        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);
        
        /// <summary>
        /// Held in a field so the timer stays referenced; it fires once at construction and then
        /// every 1000 ms.
        /// </summary>
        Timer timer = null;
        public DoPlayAudio()
        {
            timer = new Timer(CheckStatus, null, 0, 1000);
        }
        /// <summary>
        /// 锁定
        /// </summary>
        private object sound = new object();
        private bool _bEmergency = false;
        /// <summary>
        /// Time of the latest important event; it starts at construction time and only the
        /// non-emergency startPlay path moves it.
        /// </summary>
        DateTime importeventTime = DateTime.Now;
        string strImportant = Path.Combine(EnvironmentInfo.audioFilePath, "ImportantEventAudio.wav");
        string strEmergency = Path.Combine(EnvironmentInfo.audioFilePath, "EmergencyEventAudio.wav");
        FileInfo fileInfo = null;
        /// <summary>
        /// Emergency: starts the emergency sound unless it is already the one playing. Important:
        /// stores maxTime and plays only when maxTime is under one minute old; if a sound is
        /// already on, it plays only when that sound is the emergency one. For example, a maxTime
        /// 30 s ago gives 0.5 minutes and plays, while 90 s ago gives 1.5 minutes and does not.
        /// </summary>
        public void startPlay(bool emergency, DateTime maxTime)
        {            
            if (emergency)
            {
                fileInfo = new FileInfo(strEmergency);
                lock (sound)
                {
                    if (bPlay)
                    {
                        if (!this.bEmergency)
                            Play(strEmergency);
                    }
                    else
                    {
                        Play(strEmergency);
                    }
                }
            }
            else
            {
                importeventTime = maxTime;
                fileInfo = new FileInfo(strImportant);                
                lock (sound)
                {
                    if (bPlay)
                    {
                        if (bEmergency)
                        {
                            if (new TimeSpan(DateTime.Now.Ticks - importeventTime.Ticks).TotalMinutes < 1)
                            {
                                Play(strImportant);
                            }                            
                        }
                    }
                    else
                    {
                        if (new TimeSpan(DateTime.Now.Ticks - importeventTime.Ticks).TotalMinutes < 1)
                        {
                            Play(strImportant);
                        }
                    }
                }
            }
            // The file check runs after PlaySound; with SND_NODEFAULT, a missing file plays
            // nothing instead of the system default sound.
            if (fileInfo != null && !fileInfo.Exists)
                throw new SysaniaException("找不到语音文件", new Exception(fileInfo.FullName));
            // bPlay and bEmergency describe the last request, and CheckStatus and the branches
            // above read them on later calls.
            bPlay = true;
            //提升响应
            bEmergency = emergency;          
        }
        /// <summary>
        /// Runs on a thread-pool thread each second; emergency playback is never stopped here, only
        /// by stopPlay.
        /// </summary>
        void CheckStatus(object state)
        {            
            if (bPlay && !bEmergency && new TimeSpan(DateTime.Now.Ticks - importeventTime.Ticks).TotalMinutes >= 1)
            {                
                stopPlay();
            }
        }
        /// <summary>
        /// PlaySound is called only when bPlay is set, so repeated calls do nothing further.
        /// </summary>
        public void stopPlay()
        {
            if (bPlay)
            {
                lock (sound)
                {
                    Stop();
                }                
                bPlay = false;
            }
        }
        /// <summary>
        /// 播放测试音乐
        /// </summary>
        public void startPlay()
        {
            // bEmergency keeps its old value. If it is false, CheckStatus stops this test sound on
            // its next tick once importeventTime is a minute or more old.
            fileInfo = new FileInfo(strEmergency);
            if (fileInfo != null && !fileInfo.Exists)
                throw new SysaniaException("找不到语音文件", new Exception(fileInfo.FullName));
            lock (sound)
            {
                Play(strEmergency);
                bPlay = true;
            }
        }
        public bool bPlay
        {
            get { return _bPlay; }
            set { _bPlay = value; }
        }
        public bool bEmergency
        {
            get { return _bEmergency; }
            set { _bEmergency = value; }
        }

        bool _bPlay = false;

        /// <summary>
        /// SND_ASYNC returns at once and SND_LOOP repeats until the next PlaySound call, so a new
        /// Play replaces whatever sound is looping.
        /// </summary>
        private void Play(string filename)
        {            
            PlaySound(filename, IntPtr.Zero, PlaySoundFlags.SND_ASYNC | PlaySoundFlags.SND_NODEFAULT | PlaySoundFlags.SND_LOOP | PlaySoundFlags.SND_FILENAME);
        }
        /// <summary>
        /// PlaySound with a null name stops the sound that is currently playing.
        /// </summary>
        private void Stop()
        {
            PlaySound(null, IntPtr.Zero, PlaySoundFlags.SND_SYNC);
        }
    }
}
