/*
 * Holds a string list named fileMd5, created empty, a settable byte array, and a fixed
 * per-instance fileCount of 10.
 */
using System.Collections.Generic;

namespace TorriMex.Basic{
    public class VoiceFileInfo
    {
        public readonly int fileCount = 10;
        public VoiceFileInfo()
        {
            fileMd5 = new List<string>();
        }
        public List<string> fileMd5
        {
            get;
            set;
        }

        public byte[] currentData
        {
            get;
            set;
        }
    }
}
