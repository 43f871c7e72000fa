/*
 * Holds the access file's PriInfo, NewTimeGroup, HolidayInfo, ScheduleInfo and ComboInfo records
 * in sorted dictionaries keyed by slot number, plus two password strings, shared through the
 * single Instance. loadFileData checks the file's size, CRC and header, fills the dictionaries and
 * links records to the time groups, holidays and schedules they index. Each update or delete
 * changes one dictionary and then calls saveData, which rebuilds the whole file from the
 * dictionaries and writes it to the path last loaded. The file is a 112-byte text header, then
 * fixed sections (PriInfo 12800, time 512, holiday 2048, schedule 2048, two 8-byte password
 * blocks, combo 4096 bytes) and a 4-byte CRC.
 */
using DalsaVo.Text;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TorriMex.ServiceOperation.NewAccess.Local
{
    public class LocalDataManagement
    {
        /// <summary>
        /// The constructor is private, so every caller shares these dictionaries and the same file
        /// path.
        /// </summary>
        public readonly static LocalDataManagement Instance = new LocalDataManagement();
        private LocalDataManagement()
        {
            timeDic = new SortedDictionary<int, NewTimeGroup>();
            priDic = new SortedDictionary<int, PriInfo>();
            scheduleDic = new SortedDictionary<int, ScheduleInfo>();
            holidayDic = new SortedDictionary<int, HolidayInfo>();
            comboDic = new SortedDictionary<int, ComboInfo>();
        }
        /// <summary>
        /// Size of the text header; the CRC and every section offset start after it.
        /// </summary>
        const int headLength = 112;
        bool loaded = false;
        /// <summary>
        /// Length of the last file loaded, 0 before any load; saveData never writes a file shorter
        /// than this.
        /// </summary>
        int totalLength = 0;
        /// <summary>
        /// Header text found before "AuthNum" in the loaded file; saveData puts it back in front of
        /// the rebuilt counts.
        /// </summary>
        public string tempHead = "";
        /// <summary>
        /// Raw header bytes; loadFileData copies them from the file and saveData replaces them with
        /// the newly encoded header.
        /// </summary>
        private byte[] headData = new byte[112];
        /// <summary>
        /// Time groups in slots 0–15; after a load, schedules and holiday items refer to these same
        /// objects.
        /// </summary>
        public SortedDictionary<int, NewTimeGroup> timeDic { get; private set; }
        
        public SortedDictionary<int, ComboInfo> comboDic { get; private set; }

        /// <summary>
        /// Hex text stored after the PUB_PWD marker. When null or whitespace, saveData leaves its
        /// 8-byte block as all 0xFF, so nothing is read back on the next load.
        /// </summary>
        public string publicPwd { get; set; }

        /// <summary>
        /// Same storage rule as publicPwd, using the FORCE_PWD marker in the block 8 bytes later.
        /// </summary>
        public string forcePwd { get; set; }

        /// <summary>
        /// A localIndex of -1 means a new record: it takes the lowest free slot among 0–15 (keys
        /// {0,1,3} give 2), and its localIndex is set to that slot. Any other index replaces what
        /// is stored there. When all 16 slots are taken, nothing is added, localIndex stays -1, and
        /// false is returned without saving. Otherwise the result is that of saveData.
        /// </summary>
        public bool update(NewTimeGroup group)
        {
            bool updated = false;
            if (group.localIndex == -1)
            {
                for (int i = 0; i < 16; i++)
                {
                    if (!timeDic.ContainsKey(i))
                    {
                        group.localIndex = i;
                        this.timeDic.Add(i, group);
                        updated = true;
                        break;
                    }
                }
            }
            else
            {
                this.timeDic[group.localIndex] = group;
                updated = true;
            }
            if (updated)
            {
                updated = saveData();
            }
            return updated;
        }

        /// <summary>
        /// Same slot rules as the time-group update, over the 16 combo slots.
        /// </summary>
        public bool update(ComboInfo group)
        {
            bool updated = false;
            if (group.localIndex == -1)
            {
                for (int i = 0; i < 16; i++)
                {
                    if (!comboDic.ContainsKey(i))
                    {
                        group.localIndex = i;
                        this.comboDic.Add(i, group);
                        updated = true;
                        break;
                    }
                }
            }
            else
            {
                this.comboDic[group.localIndex] = group;
                updated = true;
            }
            if (updated)
            {
                updated = saveData();
            }
            return updated;
        }

        /// <summary>
        /// Same slot rules over only 4 holiday slots, so a fifth new holiday returns false.
        /// </summary>
        public bool update(HolidayInfo group)
        {
            bool updated = false;
            if (group.localIndex == -1)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!holidayDic.ContainsKey(i))
                    {
                        group.localIndex = i;
                        this.holidayDic.Add(i, group);
                        updated = true;
                        break;
                    }
                }
            }
            else
            {
                this.holidayDic[group.localIndex] = group;
                updated = true;
            }
            if (updated)
            {
                updated = saveData();
            }
            return updated;
        }

        /// <summary>
        /// Same slot rules over 200 slots; the scan starts at 0, so a freed slot is reused before
        /// any higher one.
        /// </summary>
        public bool update(PriInfo group)
        {
            bool updated = false;
            if (group.localIndex == -1)
            {
                for (int i = 0; i < 200; i++)
                {
                    if (!priDic.ContainsKey(i))
                    {
                        group.localIndex = i;
                        this.priDic.Add(i, group);
                        updated = true;
                        break;
                    }
                }
            }
            else
            {
                this.priDic[group.localIndex] = group;
                updated = true;
            }
            if (updated)
            {
                updated = saveData();
            }
            return updated;
        }

        /// <summary>
        /// Same slot rules over the 128 schedule slots.
        /// </summary>
        public bool update(ScheduleInfo schedule)
        {
            bool updated = false;
            if (schedule.localIndex == -1)
            {
                for (int i = 0; i < 128; i++)
                {
                    if (!scheduleDic.ContainsKey(i))
                    {
                        schedule.localIndex = i;
                        this.scheduleDic.Add(i, schedule);
                        updated = true;
                        break;
                    }
                }
            }
            else
            {
                this.scheduleDic[schedule.localIndex] = schedule;
                updated = true;
            }
            if (updated)
            {
                updated = saveData();
            }
            return updated;
        }

        /// <summary>
        /// Removes the slot named by localIndex if it is present, then saves in every case, so an
        /// unknown index still rewrites the file. The result is that of saveData, and the record's
        /// own localIndex is left as it was.
        /// </summary>
        public bool delete(NewTimeGroup group)
        {
            if (this.timeDic.ContainsKey(group.localIndex))
            {
                this.timeDic.Remove(group.localIndex);
            }
            return saveData();
        }
        /// <summary>
        /// Same as the time-group delete, for holiday slots.
        /// </summary>
        public bool delete(HolidayInfo group)
        {
            if (this.holidayDic.ContainsKey(group.localIndex))
            {
                this.holidayDic.Remove(group.localIndex);
            }
            return saveData();
        }

        /// <summary>
        /// Same as the time-group delete, for PriInfo slots.
        /// </summary>
        public bool delete(PriInfo group)
        {
            if (this.priDic.ContainsKey(group.localIndex))
            {
                this.priDic.Remove(group.localIndex);
            }
            return saveData();
        }

        /// <summary>
        /// Same as the time-group delete, for combo slots.
        /// </summary>
        public bool delete(ComboInfo group)
        {
            if (this.comboDic.ContainsKey(group.localIndex))
            {
                this.comboDic.Remove(group.localIndex);
            }
            return saveData();
        }


        /// <summary>
        /// Same as the time-group delete, for schedule slots.
        /// </summary>
        public bool delete(ScheduleInfo group)
        {
            if (this.scheduleDic.ContainsKey(group.localIndex))
            {
                this.scheduleDic.Remove(group.localIndex);
            }
            return saveData();
        }

        /// <summary>
        /// Keys are slot numbers; saveData writes each value at key times its record length within
        /// its section.
        /// </summary>
        public SortedDictionary<int, PriInfo> priDic { get; private set; }
        public SortedDictionary<int, ScheduleInfo> scheduleDic { get; private set; }
        public SortedDictionary<int, HolidayInfo> holidayDic { get; private set; }

        /// <summary>
        /// Once loadFileData has set a path, that path is returned and the argument is ignored.
        /// Before that, the loop returns on its first pass. The result is the argument joined to
        /// the root of the last drive DriveInfo lists, or an empty string when no drive is listed.
        /// </summary>
        public string getFilePath(string file = "ACCESS.AD")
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

        /// <summary>
        /// Empties only the five record dictionaries; the passwords, header text and file path are
        /// not reset here.
        /// </summary>
        private void clear()
        {
            priDic.Clear();
            scheduleDic.Clear();
            comboDic.Clear();
            holidayDic.Clear();
            timeDic.Clear();
        }

        /// <summary>
        /// Set as soon as loadFileData finds an existing file, even if the size or CRC check then
        /// fails. saveData writes to this path.
        /// </summary>
        public string file { get; private set; }

        /// <summary>
        /// Re-keys the PriInfo records by idString. SortedDictionary yields slots in ascending
        /// order, so when two records share an id, the one in the lower slot is kept.
        /// </summary>
        public Dictionary<string, PriInfo> getPriDic()
        {
            Dictionary<string, PriInfo> priForCard = new Dictionary<string, PriInfo>();
            foreach (PriInfo item in priDic.Values)
            {
                string cardId = item.idString;
                if (!priForCard.ContainsKey(cardId))
                {
                    priForCard.Add(cardId, item);
                }
            }
            return priForCard;
        }
        /// <summary>
        /// Returns true without reading when the file does not exist. Returns false when the file
        /// is shorter than 21636 bytes (112 + 12800 + 512 + 2048 + 2048 + 16 + 4096 + 4) or fails
        /// the CRC or header check, and true after a full parse. The dictionaries are cleared only
        /// after both checks pass, so a rejected file leaves earlier data in place.
        /// </summary>
        public bool loadFileData(string file)
        {
            if (File.Exists(file))
            {
                this.file = file;
                byte[] data = File.ReadAllBytes(file);
                if (data.Length < headLength + 12800 + 512 + 2048 + 2048 + 16 + 4096 + 4)
                {
                    return false;
                }
                // The stored CRC is the last 4 bytes in BitConverter byte order and covers the
                // bytes between header and CRC. The header must also contain "AuthNum".
                uint crc = getCrc(data);
                string tHead = ASCIIEncoding.Default.GetString(data, 0, 112);
                int authIndex = tHead.IndexOf("AuthNum");
                if (crc == BitConverter.ToUInt32(data, data.Length - 4) && authIndex >= 0)
                {
                    clear();
                    // Only the text before "AuthNum" is kept, because the counts after it are
                    // regenerated on save.
                    tempHead = tHead.Substring(0, authIndex);
                    totalLength = data.Length;
                    Array.Copy(data, 0, headData, 0, headData.Length);
                    loaded = true;
                    // Sections are cut at fixed offsets: PriInfo at 112, time at 12912, holiday at
                    // 13424, schedule at 15472.
                    byte[] priDatas = new byte[12800];

                    Array.Copy(data, headLength, priDatas, 0, priDatas.Length);

                    byte[] timeData = new byte[512];
                    Array.Copy(data, priDatas.Length + headLength, timeData, 0, timeData.Length);
                    byte[] holidayData = new byte[2048];
                    Array.Copy(data, priDatas.Length + headLength + timeData.Length, holidayData, 0, holidayData.Length);
                    byte[] scheduleData = new byte[2048];
                    Array.Copy(data, priDatas.Length + headLength + timeData.Length + holidayData.Length, scheduleData, 0, scheduleData.Length);

                    // The combo section starts 16 bytes past the end of the schedule section (at
                    // 17536), skipping the two password blocks.
                    byte[] comboData = new byte[4096];
                    Array.Copy(data, priDatas.Length + headLength + timeData.Length + scheduleData.Length + holidayData.Length + 16, comboData, 0, comboData.Length);
                    // The public password block is at 17520 and the forced one 8 bytes later at
                    // 17528. Each is read only when its first byte is its marker; otherwise the
                    // property keeps its earlier value.
                    int forcePwdIndex = priDatas.Length + headLength + timeData.Length + scheduleData.Length + holidayData.Length;
                    if (data[forcePwdIndex] == ValidByte.PUB_PWD)
                    {
                        publicPwd = TextUtils.ByteArrayToHexString(data, 4, forcePwdIndex + 1);
                    }
                    forcePwdIndex += 8;
                    if (data[forcePwdIndex] == ValidByte.FORCE_PWD)
                    {
                        forcePwd = TextUtils.ByteArrayToHexString(data, 4, forcePwdIndex + 1);
                    }

                    // Time groups are parsed first because the schedule and holiday loops below
                    // look them up. A slot counts only when its first byte is the TIME marker.
                    for (int i = 0; i < 16; i++)
                    {
                        byte[] itemData = new byte[32];
                        Array.Copy(timeData, i * itemData.Length, itemData, 0, itemData.Length);
                        if (itemData[0] == ValidByte.TIME)
                        {
                            NewTimeGroup group = new NewTimeGroup();
                            group.fillBytes(i, itemData);
                            timeDic.Add(i, group);
                        }
                    }

                    for (int i = 0; i < 128; i++)
                    {
                        byte[] itemData = new byte[16];
                        Array.Copy(scheduleData, i * itemData.Length, itemData, 0, itemData.Length);
                        if (itemData[0] == ValidByte.SCHEDULE)
                        {
                            ScheduleInfo schedule = new ScheduleInfo();
                            schedule.fillBytes(i, itemData);
                            scheduleDic.Add(i, schedule);
                            // Each of the seven day indexes is linked only when it is at most 15
                            // and names a loaded time group; otherwise that timeGroup field stays
                            // unset.
                            if (schedule.dt1 <= 15 && timeDic.ContainsKey((int)schedule.dt1))
                            {
                                schedule.timeGroup1 = timeDic[(int)schedule.dt1];
                            }
                            if (schedule.dt2 <= 15 && timeDic.ContainsKey((int)schedule.dt2))
                            {
                                schedule.timeGroup2 = timeDic[(int)schedule.dt2];
                            }
                            if (schedule.dt3 <= 15 && timeDic.ContainsKey((int)schedule.dt3))
                            {
                                schedule.timeGroup3 = timeDic[(int)schedule.dt3];
                            }
                            if (schedule.dt4 <= 15 && timeDic.ContainsKey((int)schedule.dt4))
                            {
                                schedule.timeGroup4 = timeDic[(int)schedule.dt4];
                            }
                            if (schedule.dt5 <= 15 && timeDic.ContainsKey((int)schedule.dt5))
                            {
                                schedule.timeGroup5 = timeDic[(int)schedule.dt5];
                            }
                            if (schedule.dt6 <= 15 && timeDic.ContainsKey((int)schedule.dt6))
                            {
                                schedule.timeGroup6 = timeDic[(int)schedule.dt6];
                            }
                            if (schedule.dt7 <= 15 && timeDic.ContainsKey((int)schedule.dt7))
                            {
                                schedule.timeGroup7 = timeDic[(int)schedule.dt7];
                            }
                        }
                    }

                    // Holiday slots have no marker check: a slot is kept when fillBytes produced
                    // at least one item. Each item whose time index names a loaded group gets a
                    // DeviceTimeGroup wrapping that shared group.
                    for (int i = 0; i < 4; i++)
                    {
                        byte[] itemData = new byte[512];
                        Array.Copy(holidayData, i * itemData.Length, itemData, 0, itemData.Length);
                        HolidayInfo holiday = new HolidayInfo();
                        holiday.fillBytes(i, itemData);
                        if (holiday.itemsList.Count > 0)
                        {
                            holidayDic.Add(i, holiday);
                            foreach (HolidayItemInfo item in holiday.itemsList)
                            {
                                if (item.timeIndex <= 15 && timeDic.ContainsKey(item.timeIndex))
                                {
                                    item.timeGroup = new DeviceTimeGroup();
                                    item.timeGroup.timeGroup = timeDic[item.timeIndex];
                                }
                            }
                        }
                    }

                    // PriInfo records are parsed after holidays and schedules so they can be
                    // linked to them. A link is set only when the index names a loaded slot.
                    for (int i = 0; i < 200; i++)
                    {
                        byte[] itemData = new byte[64];
                        Array.Copy(priDatas, i * itemData.Length, itemData, 0, itemData.Length);
                        if (itemData[0] == ValidByte.Pri)
                        {
                            PriInfo pri = new PriInfo();
                            pri.fillBytes(i, itemData);
                            priDic.Add(i, pri);
                            if (pri.holidayIndex <= 4 && holidayDic.ContainsKey((int)pri.holidayIndex))
                            {
                                pri.holidayInfo = holidayDic[(int)pri.holidayIndex];
                            }
                            if (pri.ScheduleIndex <= 128 && scheduleDic.ContainsKey((int)pri.ScheduleIndex))
                            {
                                pri.scheduInfo = scheduleDic[(int)pri.ScheduleIndex];
                            }
                        }
                    }

                    // Combos are linked to holidays and schedules by the same rule as PriInfo
                    // records.
                    for (int i = 0; i < 16; i++)
                    {
                        byte[] itemData = new byte[256];
                        Array.Copy(comboData, i * itemData.Length, itemData, 0, itemData.Length);
                        if (itemData[0] == ValidByte.COMBO)
                        {
                            ComboInfo combo = new ComboInfo();
                            combo.fillBytes(i, itemData);
                            comboDic.Add(i, combo);
                            if (combo.holidayIndex <= 4 && holidayDic.ContainsKey((int)combo.holidayIndex))
                            {
                                combo.holidayInfo = holidayDic[(int)combo.holidayIndex];
                            }
                            if (combo.scheduleIndex <= 128 && scheduleDic.ContainsKey((int)combo.scheduleIndex))
                            {
                                combo.scheduInfo = scheduleDic[(int)combo.scheduleIndex];
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Computes a CRC32 over the bytes after the 112-byte header up to, but not including, the
        /// final 4 CRC bytes. It is used both to verify the file on load and to stamp it on save.
        /// </summary>
        private uint getCrc(byte[] data)
        {
            return DalsaVo.CRC32.GetCRC32Str(data, headLength, data.Length - 4 - headLength);
        }

        /// <summary>
        /// Rebuilds the whole file instead of patching it. Each section buffer starts zeroed, so
        /// empty slots are written as zeros. The output is as long as the last loaded file or 21636
        /// bytes, whichever is larger. Returns false if the write throws, which includes having no
        /// file path set.
        /// </summary>
        public bool saveData()
        {
            byte[] priDatas = new byte[12800];
            byte[] timeData = new byte[512];
            byte[] holidayData = new byte[2048];
            byte[] scheduleData = new byte[2048];
            byte[] comboData = new byte[4096];
            byte[] fileData = new byte[Math.Max(totalLength, headLength + priDatas.Length + timeData.Length + holidayData.Length + scheduleData.Length + 16 + comboData.Length + 4)];
            // The header is the saved prefix followed by each dictionary's count as two uppercase
            // hex digits; for example, 10 PriInfo records give AuthNum:0A.
            string head = string.Format("{0}AuthNum:{1}TimeSeg:{2}NonWeekSheet:{3}WeekDaySheet:{4}GroupAuth:{5}",
                tempHead, priDic.Count.ToString("X2"), timeDic.Count.ToString("X2"), holidayDic.Count.ToString("X2"),
                scheduleDic.Count.ToString("X2"), comboDic.Count.ToString("X2"));
            headData = Encoding.Default.GetBytes(head);
            Array.Copy(headData, 0, fileData, 0, headData.Length);

            foreach (KeyValuePair<int, PriInfo> pair in priDic)
            {
                byte[] itemData = pair.Value.toBytes();
                // The record for slot k lands at k times its byte length, so toBytes must return
                // one fixed length per record type for the offsets to line up.
                Array.Copy(itemData, 0, priDatas, itemData.Length * pair.Key, itemData.Length);
            }
            Array.Copy(priDatas, 0, fileData, headLength, priDatas.Length);

            foreach (KeyValuePair<int, NewTimeGroup> pair in timeDic)
            {
                byte[] itemData = pair.Value.toBytes();
                Array.Copy(itemData, 0, timeData, itemData.Length * pair.Key, itemData.Length);
            }
            Array.Copy(timeData, 0, fileData, headLength + priDatas.Length, timeData.Length);

            foreach (KeyValuePair<int, HolidayInfo> pair in holidayDic)
            {
                byte[] itemData = pair.Value.toBytes();
                Array.Copy(itemData, 0, holidayData, itemData.Length * pair.Key, itemData.Length);
            }
            Array.Copy(holidayData, 0, fileData, priDatas.Length + headLength + timeData.Length, holidayData.Length);

            foreach (KeyValuePair<int, ScheduleInfo> pair in scheduleDic)
            {
                byte[] itemData = pair.Value.toBytes();
                Array.Copy(itemData, 0, scheduleData, itemData.Length * pair.Key, itemData.Length);
            }
            Array.Copy(scheduleData, 0, fileData, priDatas.Length + headLength + timeData.Length + holidayData.Length, scheduleData.Length);

            // Password blocks start at 17520, right after the schedule section. Each is 8 bytes of
            // 0xFF unless a password is set; then byte 0 is the marker and the hex-decoded
            // password follows from byte 1.
            int pwdIndex = priDatas.Length + headLength + timeData.Length + scheduleData.Length + holidayData.Length;
            byte[] publicPwdData = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
            if (!string.IsNullOrWhiteSpace(publicPwd))
            {
                publicPwdData[0] = ValidByte.PUB_PWD;
                byte[] pwdBytes = TextUtils.HexStringToBytes(publicPwd);
                Array.Copy(pwdBytes, 0, publicPwdData, 1, pwdBytes.Length);
            }
            Array.Copy(publicPwdData, 0, fileData, pwdIndex, publicPwdData.Length);
            pwdIndex += 8;

            byte[] forcePwdData = new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
            if (!string.IsNullOrWhiteSpace(forcePwd))
            {
                forcePwdData[0] = ValidByte.FORCE_PWD;
                byte[] pwdBytes = TextUtils.HexStringToBytes(forcePwd);
                Array.Copy(pwdBytes, 0, forcePwdData, 1, pwdBytes.Length);
            }
            Array.Copy(forcePwdData, 0, fileData, pwdIndex, forcePwdData.Length);
            pwdIndex += 8;

            // Combos go after both password blocks, at 17536.
            foreach (KeyValuePair<int, ComboInfo> pair in comboDic)
            {
                byte[] itemData = pair.Value.toBytes();
                Array.Copy(itemData, 0, comboData, itemData.Length * pair.Key, itemData.Length);
            }
            Array.Copy(comboData, 0, fileData, pwdIndex, comboData.Length);

            // The CRC is computed once every section is in place and stored in the last 4 bytes,
            // which getCrc leaves out. In a longer file, the bytes between the combo section and
            // the CRC stay zero.
            uint crc = getCrc(fileData);
            Array.Copy(BitConverter.GetBytes(crc), 0, fileData, fileData.Length - 4, 4);
            try
            {
                File.WriteAllBytes(file, fileData);
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
