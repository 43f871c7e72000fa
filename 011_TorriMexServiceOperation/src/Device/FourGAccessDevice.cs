/*
 * Models an access device with fifteen door slots: five card, five fingerprint and five IC.
 * fillDoor merges the slots into one ordered list, and the capability properties and door-index
 * lookups read that list, so fillDoor must run first. update writes the slot types, roller-door
 * flags, cash-output settings and per-slot input types back to access_dev. The request methods map
 * a door to a tunnel number and write request rows: ack=255 starts a request, and rows with ack=0
 * are read as finished.
 */
using DalsaVo;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorriMex.ServiceOperation.Device
{
    public class FourGAccessDevice : AccessDevice
    {


        /// <summary>
        /// pos机输钞 控制时长(秒)
        /// </summary>
        public int cashOutputSeconds { get; set; }
        /// <summary>
        /// pos机输钞 是否开启控制
        /// </summary>
        public bool cashOutput { get; set; }
        /// <summary>
        /// 四合一读卡器
        /// </summary>
        public List<Door> FourGDoorS { get; private set; }

        /// <summary>
        /// True when any of the fifteen slots holds a smart locker. Until fillDoor has run,
        /// FourGDoorS is null and the lookup throws.
        /// </summary>
        public override bool SmartLocker
        {
            get
            {
          
                  return geIndex(DoorType.SmartLocker)>=0;
            }
        }
        /// <summary>
        /// Does a linear scan and returns the first match in fillDoor order (card 0–4, fingerprint
        /// 5–9, IC 10–14), or -1 when no slot has the type.
        /// </summary>
        private int geIndex(DoorType type)
        {
            for (int i = 0; i < FourGDoorS.Count; i++)
                if (FourGDoorS[i].doorType == type)
                    return i;
            return -1;
        }
        public override bool CashLocker
        {
            get
            {

                return geIndex(DoorType.CashLocker) >= 0;
            }
        }

        public override string CashTunnelString
        {
            get
            {
                // The index comes from FourGDoorS but is used on Doors, which fillDoor fills in
                // the same order. For example, a cash locker on fingerDoor2 gives index 6 and so
                // Doors[6].doorName. When there is no cash locker, the result is an empty string.
                int index = geIndex(DoorType.CashLocker);
                if (index >= 0&&index<15)
                {
                    return Doors[index].doorName;
                }
                else return "";
            }
        }

        public override bool JLMLockerA
        {
            get
            {
                // The roller-door properties A to D return jlm1 to jlm4 exactly as fillDoor loaded
                // them.
                return jlm1;

            }
        }

        public override bool JLMLockerB
        {
            get
            {
                return jlm2;
            }
        }

        public override bool SmartIC
        {
            get
            {

                return geIndex(DoorType.SmartIC) >= 0;
            }
        }

        public override bool JLMLockerC
        {
            get
            {
                return jlm3;
            }
        }

        public override bool JLMLockerD
        {
            get
            {
                return jlm4;
            }
        }


        public override void fillDoor(System.Data.DataRow row)
        {
            // The lists are rebuilt from the fixed slot fields on every call, so calling it again
            // never adds duplicate entries.
            Doors.Clear();
            CardDoors.Clear();
            CardDoors.Add(door1);
            CardDoors.Add(door2);
            CardDoors.Add(door3);
            CardDoors.Add(door4);
            CardDoors.Add(door5);

            FingerDoors.Clear();
            FingerDoors.Add(fingerDoor1);
            FingerDoors.Add(fingerDoor2);
            FingerDoors.Add(fingerDoor3);
            FingerDoors.Add(fingerDoor4);
            FingerDoors.Add(fingerDoor5);

            ICDoors.Clear();
            ICDoors.Add(icDoor1);
            ICDoors.Add(icDoor2);
            ICDoors.Add(icDoor3);
            ICDoors.Add(icDoor4);
            ICDoors.Add(icDoor5);
            // Creates a new list each time; the card, fingerprint, IC order fixes the indexes that
            // geIndex and getDoorIndex depend on.
            FourGDoorS = new List<Door>();
            FourGDoorS.AddRange(CardDoors);
            FourGDoorS.AddRange(FingerDoors);
            FourGDoorS.AddRange(ICDoors);

            // Doors gets the same fifteen doors in the same order, so an index found in one list
            // is valid in the other.
            Doors.AddRange(FourGDoorS);


            // An empty, whitespace or DB-null value leaves the flag unchanged. Any value above
            // zero means true, and a non-numeric value makes int.Parse throw.
            if (row["jlm1"] != null && !string.IsNullOrWhiteSpace(row["jlm1"].ToString()))
            {
                jlm1 = int.Parse(row["jlm1"].ToString()) > 0;
            }

            if (row["jlm2"] != null && !string.IsNullOrWhiteSpace(row["jlm2"].ToString()))
            {
                jlm2 = int.Parse(row["jlm2"].ToString()) > 0;
            }

            if (row["jlm3"] != null && !string.IsNullOrWhiteSpace(row["jlm3"].ToString()))
            {
                jlm3 = int.Parse(row["jlm3"].ToString()) > 0;
            }
            if (row["jlm4"] != null && !string.IsNullOrWhiteSpace(row["jlm4"].ToString()))
            {
                jlm4 = int.Parse(row["jlm4"].ToString()) > 0;
            }
            if (row["cashOutPutTunnel"] != null && !string.IsNullOrWhiteSpace(row["cashOutPutTunnel"].ToString()))
            {
                cashOutput = int.Parse(row["cashOutPutTunnel"].ToString())>0;
            }
            if (row["cashOutPutSecond"] != null && !string.IsNullOrWhiteSpace(row["cashOutPutSecond"].ToString()))
            {
                // Stored as-is in seconds, with no range check.
                cashOutputSeconds=int.Parse(row["cashOutPutSecond"].ToString());
            }
        }
        public bool jlm1 { get; set; }
        public bool jlm2 { get; set; }
        public bool jlm3 { get; set; }
        public bool jlm4 { get; set; }
        /// <summary>
        /// Builds the SQL SET fragment "ri1=…,ri2=…,…,ici5=…" from each slot's ioType cast to int.
        /// Every slot must hold a FourGDoor; otherwise the "as" cast yields null and reading ioType
        /// throws.
        /// </summary>
        private string getIOTypeString()
        {
            System.Text.StringBuilder jsonString = new System.Text.StringBuilder(string.Format("ri1={0}", (int)(this.door1 as FourGDoor).ioType));

            jsonString.Append(string.Format(",ri2={0}", (int)(this.door2 as FourGDoor).ioType));

            jsonString.Append(string.Format(",ri3={0}", (int)(this.door3 as FourGDoor).ioType));

            jsonString.Append(string.Format(",ri4={0}", (int)(this.door4 as FourGDoor).ioType));

            jsonString.Append(string.Format(",ri5={0}", (int)(this.door5 as FourGDoor).ioType));



            jsonString.Append(string.Format(",fi1={0}", (int)(this.fingerDoor1 as FourGDoor).ioType));

            jsonString.Append(string.Format(",fi2={0}", (int)(this.fingerDoor2 as FourGDoor).ioType));

            jsonString.Append(string.Format(",fi3={0}", (int)(this.fingerDoor3 as FourGDoor).ioType));

            jsonString.Append(string.Format(",fi4={0}", (int)(this.fingerDoor4 as FourGDoor).ioType));

            jsonString.Append(string.Format(",fi5={0}", (int)(this.fingerDoor5 as FourGDoor).ioType));


            jsonString.Append(string.Format(",ici1={0}", (int)(this.icDoor1 as FourGDoor).ioType));

            jsonString.Append(string.Format(",ici2={0}", (int)(this.icDoor2 as FourGDoor).ioType));

            jsonString.Append(string.Format(",ici3={0}", (int)(this.icDoor3 as FourGDoor).ioType));

            jsonString.Append(string.Format(",ici4={0}", (int)(this.icDoor4 as FourGDoor).ioType));

            jsonString.Append(string.Format(",ici5={0}", (int)(this.icDoor5 as FourGDoor).ioType));
            return jsonString.ToString();

        }

        public override bool update()
        {
            bool result = false;


            // Placeholder {23} puts the input-type fragment first in the SET list, and {11} is the
            // device id used in the WHERE clause. The result is whatever SendWithNoReceipt
            // reports.
            result = Basic.SQLManagement.SendWithNoReceipt(string.Format(@"update access_dev set {23}, dc={0},r1={1},r2={2},r3={3},r4={4},r5={5},f1={6},f2={7},f3={8},f4={9},f5={10},ic1={12},ic2={13},ic3={14},ic4={15},ic5={16},jlm1={17},jlm2={18},jlm3={19},jlm4={20},cashOutPutTunnel={21},cashOutPutSecond={22} where di={11}", (int)tailgateType, (byte)door1.doorType, (byte)door2.doorType, (byte)door3.doorType, (byte)door4.doorType, (byte)door5.doorType, (byte)fingerDoor1.doorType, (byte)fingerDoor2.doorType, (byte)fingerDoor3.doorType, (byte)fingerDoor4.doorType, (byte)fingerDoor5.doorType, (int)sid, (byte)icDoor1.doorType, (byte)icDoor2.doorType, (byte)icDoor3.doorType, (byte)icDoor4.doorType, (byte)icDoor5.doorType, jlm1 ? 1 : 0, jlm2 ? 1 : 0, jlm3 ? 1 : 0, jlm4 ? 1 : 0, cashOutput ? 1 : 0, cashOutputSeconds,getIOTypeString()));




            return result;
        }
        /// <summary>
        /// Scans Doors 0–14 for the first slot of the given type, so Doors must hold at least
        /// fifteen entries. With lessThan5 the result is the 1–5 position within the slot's group:
        /// i=7 gives 8%5=3, and i=9 gives 0, which becomes 5. Otherwise the result is i+1, except
        /// that a cash locker in the IC group moves down by five: i=12 gives 8. The result is 0
        /// when no slot matches.
        /// </summary>
        public override byte getDoorIndex(DoorType door, bool lessThan5 = true)
        {
            for (int i = 0; i < 15; i++)
            {
                if (Doors[i].doorType == door)
                {
                    if (lessThan5)
                    {
                        if ((i + 1) % 5 == 0)
                        {
                            return 5;
                        }

                        return (byte)((i + 1) % 5);
                    }
                    else
                    {
                        if (door == DoorType.CashLocker && i >= 10)
                        {
                            return (byte)(i + 1 - 5);
                        }
                     
                            return (byte)(i + 1);

                      
                    }

                }
            }
            return 0;
        }
        /// <summary>
        /// Applies the same mapping to door.tunnel directly. With lessThan5, tunnel 7 gives 2 and
        /// tunnel 10 gives 5. Otherwise, a cash locker with tunnel 13 gives 8 and any other door
        /// keeps its tunnel.
        /// </summary>
        public byte getDoorIndex(Door door, bool lessThan5 = true)
        {
            if (lessThan5)
            {
                if (door.tunnel % 5 == 0)
                {
                    return 5;
                }

                return (byte)(door.tunnel % 5);

            }
            else
            {
                if (door.doorType==DoorType.CashLocker&&door.tunnel>10)
                {
                    return (byte)(door.tunnel - 5);
                }
                return (byte)door.tunnel;



            }
        }
        public override bool startReadCardId(Door door)
        {
            if (door == null) return false;
            // Card reads use the 1–15 numbering, not the per-group position.
            int tunnel = getDoorIndex(door, false);
            if (tunnel > 0)
            {
                // Returns false while a request on this tunnel is still running, so an active
                // request is not overwritten.
                if (IsDoingAccessTunnelRequest(tunnel)) return false; ;
                // Marks the request pending with ack=255, resets result1 to 0 and stamps the
                // current time, so a value left from an earlier read cannot be taken as the new
                // card id.
                return Basic.SQLManagement.SendWithNoReceipt(string.Format(@"update accesstunnel_request set ack=255 ,ri={0},result1=0,tm={3} where di={2} and tunnel={1}", (byte)Cmd.ReadIDCardCmd.OnlyID, tunnel, sid, DalsaVo.CommonHandler.DateTimeTolong(DateTime.Now)));
            }
            else return false;
        }

        public override long getReadCardId(Door door)
        {
            long cardid = 0;
            if (door == null) return 0;
            int tunnel = getDoorIndex(door, false);
            if (tunnel > 0)
            {
                // Only a finished row (ack=0) of the ID-only kind is read. A missing door, no
                // tunnel, no row, or an empty or unparsable value all give 0.
                var d = Basic.SQLManagement.SendWithReceipt(string.Format(@"SELECT RESULT1 FROM ACCESSTunnel_REQUEST WHERE DI={0} AND ACK=0 AND RI={1} and tunnel={2}",
                sid, (byte)Cmd.ReadIDCardCmd.OnlyID,tunnel));
                if (d != null && d.Rows.Count > 0)
                    if (!string.IsNullOrWhiteSpace(d.Rows[0][0].ToString()))
                        long.TryParse(d.Rows[0][0].ToString(), out cardid);
            }
            return cardid;
        }

        public byte getAccessValue()
        {
            // Returns 255 when no row is found. A value that is not a valid byte, including an
            // empty one, makes byte.Parse throw.
            var d = Basic.SQLManagement.SendWithReceipt(string.Format("SELECT  access FROM ACCESS_DEV WHERE di ={0}",sid));
            if (d!=null&&d.Rows.Count>0)
            {
                return byte.Parse(d.Rows[0][0].ToString());
            }
            return 255;
        }
        /// <summary>
        /// 各卷帘门的时段组（jlmtimegroup表），按门号排列。
        /// </summary>
        public List<AccessSystem.JLMTimeGroupInfo> getJLMTimeGroupList()
        {
            // Uses the :DI parameter instead of formatting the id into the text. A null query
            // result gives an empty list, and each time value is cast to short or byte without a
            // range check.
            List<AccessSystem.JLMTimeGroupInfo> list = new List<AccessSystem.JLMTimeGroupInfo>();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("DI", sid.ToString());
            var d = Basic.SQLManagement.SendWithReceipt("select * from jlmtimegroup where di=:DI order by ti", dic);
            if (d != null)
            {
                foreach (DataRow row in d.Rows)
                {
                    list.Add(new AccessSystem.JLMTimeGroupInfo()
                    {
                        num = (byte)row.intValue("ti"),
                        enable = row.intValue("enable") > 0,
                        expiration = row.intValue("ut"),
                        time1Start = (short)row.intValue("start1"),
                        time1End = (short)row.intValue("end1"),
                        time2Start = (short)row.intValue("start2"),
                        time2End = (short)row.intValue("end2"),
                        time3Start = (short)row.intValue("start3"),
                        time3End = (short)row.intValue("end3"),
                        time4Start = (short)row.intValue("start4"),
                        time4End = (short)row.intValue("end4")
                    });
                }
            }
            return list;
        }

        public bool updateAccessValid(byte value)
        {
            // {0} is the device id and {1} is the new access value.
            return Basic.SQLManagement.SendWithNoReceipt(string.Format(@" update ACCESS_DEV set access={1} WHERE di ={0}",sid, value));
        }

        public override bool StopAccessTunnelRequest(Door door)
        {
            if (door == null) return false;
            int tunnel = getDoorIndex(door, false);
            // Resets ack to 0 only on the ID-only request row for the door's 1–15 tunnel.
            if (tunnel > 0)
            return Basic.SQLManagement.SendWithNoReceipt(string.Format("update accesstunnel_request set ack=0  where di={0} and tunnel={1} and ri={2}", sid,tunnel, (byte)Cmd.ReadIDCardCmd.OnlyID));
            else return false;
        }

        public override bool StopFingerRequest(Door door)
        {
            if (door == null) return false;
            // Fingerprint requests use the per-group 1–5 position as ti, so fingerDoor2 and
            // icDoor2 both map to ti=2.
            int tunnel = getDoorIndex(door, true);
            if (tunnel > 0)
                return Basic.SQLManagement.SendWithNoReceipt(string.Format("update fingerRequest set ack=0  where di={0} and ti={1}", sid, tunnel));
            else return false;
        }

        public override bool CanSendFingerRequest(Door door)
        {
            if (door == null) return false;
            // Delegates to the byte overload once the door resolves to a position from 1 to 5.
            byte tunnel = getDoorIndex(door, true);
            if (tunnel > 0)
                return CanSendFingerRequest(tunnel);
            else return false;
        }

        public override bool IsDoingFingerRequest(Door door)
        {
            bool r = false;
            if (door == null) return false;
            int index = getDoorIndex(door, true);
            // Only positions 1–5 are passed on; anything else reports no request in progress.
            if (index > 0 && index < 6)
            {
                r = IsDoingFingerRequest((byte)index);
            }
            return r;
        }

        public override bool startRemoteFinger(AccessSystem.Employee emp, Door door, AccessSystem.Finger finger)
        {
            if (emp == null || door == null || finger == null) return false;
            byte tunnel = getDoorIndex(door, true);
            if (tunnel > 0)
            {
                    // Starts the request: sets ci=1 and ack=255 and records the employee and
                    // finger ids on the row for this slot.
                    return Basic.SQLManagement.SendWithNoReceipt(string.Format("update fingerRequest set ci=1,ack=255, wi={2},fi={3} where di={0} and ti={1} ", sid, tunnel, emp.sid, (int)finger.fingerID));
            }
            else return false;
        }

        public override bool RemoteFingerTimeout(Door door)
        {
            // The door must not be null, because it is dereferenced without a check.
            byte tunnel = getDoorIndex(door, true);
            if (tunnel > 0)
            {
                // The ack>200 condition only marks a still-pending request (255) as timed out, so
                // a result that has already finished (ack=0) is kept.
                return Basic.SQLManagement.SendWithNoReceipt(string.Format("update fingerRequest set ack=101  where di={0} and ti={1} and ack>200 ", sid, tunnel));
            }
            else return false;
        }

        public override bool getRemoteFingerResult(Door door)
        {
            bool r = false;
            if (door == null) return false;
            int tunnel = getDoorIndex(door, true);
            if (tunnel > 0)
            {
     
                // True when the fingerprint row for this slot has reached ack=0.
                var d = Basic.SQLManagement.SendWithReceipt(string.Format("select di from fingerrequest where ack=0 and di={0} and ti={1}", sid, tunnel)); if (d != null && d.Rows.Count > 0) r = true;
         
            }
            return r;
        }
        public bool IPCameraRemoteOpenDoor(int tunnel,int alarm)
        {
            Cmd.CmdInfo info = new Cmd.CmdInfo();
            info.device = this;
            info.cmdType = Cmd.CmdType.RemoteCmd;
            info.parm1 = (byte)Cmd.PackageReceiveCmd.AccessMonitorRequest;
            // tunnel and alarm are truncated to one byte each, so a tunnel of 300 is sent as 44.
            info.parm2 = (byte)tunnel;
            info.parm3 = (byte)alarm;
            // Returns whatever the command execution reports.
            return info.excuteCmd();
        }
    }
}
