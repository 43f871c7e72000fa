/*
 * Reads an event file into eventList: a 68-byte header, then 32-byte records up to a 4-byte CRC
 * covering everything after the header. Records whose first byte is the EVENT marker are parsed
 * with fillData; others are skipped. Each instance is created separately and only reads.
 */
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Model;
using System;
using System.Collections.Generic;
using System.IO;

namespace TorriMex.ServiceOperation.NewAccess.Local
{
    public class LocalEventManagement
    {
        public LocalEventManagement()
        {
            eventList = new List<EventInfo>();
        }

        const int headLength = 68;

        public string file { get; private set; }

        /// <summary>
        /// The loaded path wins; before a load, the argument is joined to the root of the last
        /// listed drive.
        /// </summary>
        public string getFilePath(string file)
        {
            if (string.IsNullOrWhiteSpace(this.file))
            {
                DriveInfo[] drives = DriveInfo.GetDrives();

                for (int i = drives.Length - 1; i >= 0; i--)
                {
                    return Path.Combine(drives[i].RootDirectory.ToString(), file);
                }
                return string.Empty;
            }
            else
            {
                return this.file;
            }
        }

        private uint getCrc(byte[] data)
        {
            return DalsaVo.CRC32.GetCRC32Str(data, headLength, data.Length - 4 - headLength);
        }

        public List<EventInfo> eventList { get; private set; }
        /// <summary>
        /// A missing file returns true with the list untouched, and a file under 72 bytes returns
        /// false. The list is cleared before the CRC check, so a mismatch returns false with an
        /// empty list.
        /// </summary>
        public bool loadFileData(string file)
        {
            if (File.Exists(file))
            {
                this.file = file;
                byte[] data = File.ReadAllBytes(file);
                if (data.Length < headLength + 4)
                {
                    return false;
                }
                uint crc = getCrc(data);
                eventList.Clear();
                if (crc == BitConverter.ToUInt32(data, data.Length - 4))
                {
                    int count = 0;
                    // A record is read only while it ends before the CRC. With 136 bytes, records
                    // 0 (bytes 68–99) and 1 (100–131) are read, and a third would need 168 bytes.
                    while (headLength + count * 32 + 32 + 4 <= data.Length)
                    {
                        byte[] eventData = new byte[32];
                        Array.Copy(data, headLength + count * 32, eventData, 0, eventData.Length);
                        if (eventData[0] == ValidByte.EVENT)
                        {
                            EventInfo info = new EventInfo();
                            info.fillData(eventData);
                            eventList.Add(info);
                        }
                        count++;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
