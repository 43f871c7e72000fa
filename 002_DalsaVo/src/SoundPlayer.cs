using System;
using System.IO;

namespace DalsaVo
{
    /// <summary>
    /// Plays wav files one at a time; a new sound stops the one playing.
    /// </summary>
    public static class SoundPlayer
    {
        private static readonly object lockObj = new object();
        private static System.Media.SoundPlayer current;

        /// <summary>
        /// Plays a file of the Sound folder beside the program folder; sync waits until it ends.
        /// </summary>
        public static void playFile(string fileName, bool sync)
        {
            string file = Path.Combine(ApplicationFilePath.excutePath, "Sound", fileName);
            start(file, p => { if (sync) p.PlaySync(); else p.Play(); });
        }

        /// <summary>
        /// Loops until stop, or else plays once and returns when it ends.
        /// </summary>
        public static void play(string file, bool loop)
        {
            start(file, p => { if (loop) p.PlayLooping(); else p.PlaySync(); });
        }

        public static void stop()
        {
            lock (lockObj)
            {
                if (current != null)
                    current.Stop();
            }
        }

        private static void start(string file, Action<System.Media.SoundPlayer> how)
        {
            System.Media.SoundPlayer player = new System.Media.SoundPlayer(file);
            lock (lockObj)
            {
                if (current != null)
                    current.Stop();
                current = player;
            }
            try
            {
                how(player);
            }
            catch (Exception ex)
            {
                Logger.Exception("播放声音失败:" + file, ex);
            }
        }
    }
}
