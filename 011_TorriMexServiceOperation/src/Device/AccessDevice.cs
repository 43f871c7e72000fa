/*
 * Models an access controller whose fifteen door settings (five card, five fingerprint and five
 * IC) are saved to access_dev, and whose remote operations update or query rows keyed by the
 * device's sid in the access_request, accesstunnel_request, fingerRequest and cht tables. fillDoor
 * must run after the fifteen door properties are set, because it builds the ten-entry Doors list
 * that getDoorIndex, the locker flags and every door-based request method index into. Card-reader
 * requests use tunnel numbers 1 to 10 from getDoorIndex(type, false), while fingerprint requests
 * fold positions onto 1 to 5 with getDoorIndex(type, true). The start methods write ack 255, the
 * IsDoing queries treat ack 200 to 255 as in progress, and getRemoteFingerResult treats ack 0 as
 * finished.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Event;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 工作中的门禁设备，表示将要被写入数据库的门禁设备。
    /// </summary>
    public class AccessDevice : Device
    {
        /// <summary>
        /// Number of Doors positions that getDoorIndex scans; it matches the ten entries fillDoor
        /// adds, which are five card doors followed by five fingerprint-or-IC doors.
        /// </summary>
        public readonly int DoorCount = 10;
        /// <summary>
        /// The lists start empty, so anything that indexes Doors, such as getDoorIndex or the
        /// JLMLocker flags, throws an index error until fillDoor has filled them.
        /// </summary>
        public AccessDevice()
        {
            deviceType = DeviceType.AccessController;
            Doors = new List<Door>();
            CardDoors = new List<Door>();
            FingerDoors = new List<Door>();
            ICDoors = new List<Door>();
        }

        /// <summary>
        /// 防尾随系统
        /// </summary>
        public TailgateSystem tailgateType { get; set; }

        /// <summary>
        /// Display name of tailgateType as returned by EnumToString.GetName.
        /// </summary>
        public string tailgateTypeString
        {
            get
            {
                return EnumToString.GetName(tailgateType);
            }
        }

        /// <summary>
        /// 获取或设置指定通道的通道类型。
        /// </summary>
        public Door door1 { get; set; }
        public Door door2 { get; set; }
        public Door door3 { get; set; }
        public Door door4 { get; set; }
        public Door door5 { get; set; }

        /// <summary>
        /// 获取或设置指定通道的通道类型。
        /// </summary>
        public Door fingerDoor1 { get; set; }
        public Door fingerDoor2 { get; set; }
        public Door fingerDoor3 { get; set; }
        public Door fingerDoor4 { get; set; }
        public Door fingerDoor5 { get; set; }

        /// <summary>
        /// 获取或设置指定通道的通道类型。
        /// </summary>
        public Door icDoor1 { get; set; }
        public Door icDoor2 { get; set; }
        public Door icDoor3 { get; set; }
        public Door icDoor4 { get; set; }
        public Door icDoor5 { get; set; }

        /// <summary>
        /// 智能箱柜
        /// </summary>
        public virtual bool SmartLocker
        {
            get
            {
                // SmartTunnel is 1-based and 0 means no door has the smart locker type, so any
                // positive value means one is configured.
                if (SmartTunnel > 0)
                    return true;
                else
                    return false;
            }
        }

        public virtual bool CashLocker
        {
            get
            {
                // Same rule as SmartLocker: CashTunnel is 0 when no door has the cash locker type.
                if (CashTunnel > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 瞬交柜A
        /// </summary>
        public virtual bool JLMLockerA
        {
            get
            {
                // Only positions 5 to 8 of Doors are checked, which are the fingerprint-or-IC
                // slots 1 to 4 that fillDoor chose; the card doors are not consulted.
                for (int i = 5; i < 9; ++i)
                {
                    if (Doors[i].doorType == DoorType.JLMLockerA)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 瞬交柜B
        /// </summary>
        public virtual bool JLMLockerB
        {
            get
            {
                // Same positions 5 to 8 as JLMLockerA, matching type B.
                for (int i = 5; i < 9; ++i)
                {
                    if (Doors[i].doorType == DoorType.JLMLockerB)
                        return true;
                }
                return false;
            }
        }

        public virtual bool SmartIC
        {
            get
            {
                // Only the first card door and the first fingerprint door are examined; IC door 1
                // is not.
                return door1.doorType == DoorType.SmartIC||fingerDoor1.doorType==DoorType.SmartIC;
            }
        }
         /// <summary>
        /// 瞬交柜C
        /// </summary>
        public virtual bool JLMLockerC
        {
            get
            {
                // Same positions 5 to 8 as JLMLockerA, matching type C.
                for (int i = 5; i < 9; ++i)
                {
                    if (Doors[i].doorType == DoorType.JLMLockerC)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 瞬交柜D
        /// </summary>
        public virtual bool JLMLockerD
        {
            get
            {
                // Same positions 5 to 8 as JLMLockerA, matching type D.
                for (int i = 5; i < 9; ++i)
                {
                    if (Doors[i].doorType == DoorType.JLMLockerD)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 智能箱柜通道
        /// </summary>
        public int SmartTunnel
        {
            get
            {
                // Passing false keeps the raw 1-to-10 position, so a smart locker on fingerprint
                // slot 2 yields 7 rather than 2.
                return getDoorIndex(DoorType.SmartLocker,false);
            }
        }

        /// <summary>
        /// 现金柜
        /// </summary>
        public int CashTunnel
        {
            get
            {
                // Also unfolded: the result is 1 to 10, or 0 if no door has the cash locker type.
                return getDoorIndex(DoorType.CashLocker,false);
            }
        }

        /// <summary>
        /// 现金柜通道
        /// </summary>
        public virtual string CashTunnelString
        {
            get
            {
                // CashTunnel is 0 to 10. Position 3 gives card-reader tunnel 3. Position 7 gives 7
                // % 5 = 2, which is fingerprint tunnel 2. Position 10 gives 10 % 5 = 0, which is
                // mapped to 5.
                if (CashTunnel <= 0)
                    return "禁用";
                else if (CashTunnel > 5)
                {
                    return string.Format("指纹机通道{0}",CashTunnel%5==0?5: CashTunnel % 5);
                }
                else 
                    return string.Format("读卡器通道{0}", CashTunnel);
            }
        }

        /// <summary>
        /// Rebuilds the four door lists from the fifteen door properties, all of which must be
        /// non-null. Doors positions 5 to 9 take the fingerprint door of the same number unless its
        /// type is Disable, in which case the IC door is used. When ICConflictFinger is true, the
        /// IC setting of the conflicting slot therefore does not appear in Doors.
        /// </summary>
        public virtual void fillDoor(System.Data.DataRow row)
        {
            Doors.Clear();
            // The order of these adds fixes the positions getDoorIndex reports: door1 to door5
            // become numbers 1 to 5, and slot n of the second group becomes n + 5.
            Doors.Add(door1);
            Doors.Add(door2);
            Doors.Add(door3);
            Doors.Add(door4);
            Doors.Add(door5);
            if (fingerDoor1.doorType != DoorType.Disable)
                Doors.Add(fingerDoor1);
            else
                Doors.Add(icDoor1);

            if (fingerDoor2.doorType != DoorType.Disable)
                Doors.Add(fingerDoor2);
            else
                Doors.Add(icDoor2);

            if (fingerDoor3.doorType != DoorType.Disable)
                Doors.Add(fingerDoor3);
            else
                Doors.Add(icDoor3);

            if (fingerDoor4.doorType != DoorType.Disable)
                Doors.Add(fingerDoor4);
            else
                Doors.Add(icDoor4);

            if (fingerDoor5.doorType != DoorType.Disable)
                Doors.Add(fingerDoor5);
            else
                Doors.Add(icDoor5);

            // Unlike Doors, CardDoors, FingerDoors and ICDoors each keep all five entries of their
            // kind, whatever their type.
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
        }
        /// <summary>
        /// 单个门的设置列表
        /// </summary>
        public List<Door> Doors
        {
            // Only fillDoor replaces the contents; outside code can read the list but cannot
            // assign a new one.
            get;
            private set;
        }

        /// <summary>
        /// 卡机设置
        /// </summary>
        public List<Door> CardDoors
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 指纹机设置
        /// </summary>
        public List<Door> FingerDoors
        {
            get;
            private set;
        }
        
        /// <summary>
        /// ic机设置
        /// </summary>
        public List<Door> ICDoors
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true as soon as any slot 1 to 5 has both its IC door and its fingerprint door
        /// set to a type other than Disable. For that slot, fillDoor keeps only the fingerprint
        /// door.
        /// </summary>
        public bool ICConflictFinger()
        {
            if (icDoor1.doorType != DoorType.Disable && fingerDoor1.doorType != DoorType.Disable)
            {
                return true;
            }
            else if (icDoor2.doorType != DoorType.Disable && fingerDoor2.doorType != DoorType.Disable)
            {
                return true;
            }
            else if (icDoor3.doorType != DoorType.Disable && fingerDoor3.doorType != DoorType.Disable)
            {
                return true;
            }
            else if (icDoor4.doorType != DoorType.Disable && fingerDoor4.doorType != DoorType.Disable)
            {
                return true;
            }
            else if (icDoor5.doorType != DoorType.Disable && fingerDoor5.doorType != DoorType.Disable)
            {
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// 获取指定设备类型的通道。
        /// </summary>
        /// <param name="door">通道类型。</param>
        /// <param name="lessThan5">最高通道号是否不大于5。</param>
        /// <returns>最先出现的指定类型的通道号。</returns>
        public virtual byte getDoorIndex(DoorType door, bool lessThan5 = true)
        {
            // Scans in list order and returns the first match, so if a type is set on both a card
            // door and a later slot, the card door's number wins.
            for (int i = 0; i < DoorCount; ++i)
            {
                if (Doors[i].doorType == door)
                {
                    if (lessThan5)
                    {
                        // With lessThan5, positions fold onto 1 to 5. For example, i = 7 gives 8 %
                        // 5 = 3, and i = 4 or 9 gives 0, which is mapped to 5. Card door 3 and
                        // fingerprint/IC slot 3 both return 3.
                        if ((i + 1) % 5 == 0)
                        {
                            return 5;
                        }
                        return (byte)((i + 1) % 5);
                    }
                    return (byte)(i + 1);
                }
            }
            // 0 means no door has this type; callers treat a result that is not positive as
            // failure.
            return 0;
        }


        /// <summary>
        /// 根据通道远程控制类型获取指定设备类型的通道
        /// </summary>
        /// <param name="type">远程控制类型</param>
        /// <returns>指定类型的通道</returns>
        public virtual byte getDoorIndexByRemoteControl(RemoteControlType type)
        {
            DoorType doorType = DoorType.Disable;
            // Only the five cash-related control types map to a door type. Every other type leaves
            // Disable and returns 0 without scanning.
            switch (type)
            {
                case RemoteControlType.CashUnlock:
                case RemoteControlType.CashProtectOn:
                case RemoteControlType.CashProtectOff:
                case RemoteControlType.CashClose:
                case RemoteControlType.ExitCashClose:
                    doorType = DoorType.CashLocker;
                    break;

            }
            if (doorType != DoorType.Disable)
            {
                return getDoorIndex(doorType, false);
            }
            return 0;
        }

        /// <summary>
        /// 在访问请求表插入一条请求，开始指定通道读卡机
        /// </summary>
        /// <param name="door">通道</param>
        /// <returns>是否成功</returns>
        public virtual bool startReadCardId(Door door)
        {
            if (door == null)
                return false;
            // Uses the unfolded 1-to-10 position, matching the tunnel column used by getReadCardId
            // and StopAccessTunnelRequest.
            int tunnel = getDoorIndex(door.doorType, false);
            if (tunnel > 0)
            {
                //如果门禁请求任务已经存在并且没有被完成返回不能读取
                if (IsDoingAccessTunnelRequest(tunnel))
                    return false;

                // Reached only when IsDoingAccessTunnelRequest returned false, which happens when
                // a row for this device and tunnel has ack 0 to 199 or a tm at or before the
                // timeout cutoff. The statement sets ack 255 and ri 1, clears result1 and stamps
                // tm with the current time; it changes existing rows and inserts none.
                return SQLManagement.SendWithNoReceipt(string.Format("update accesstunnel_request set ack=255 ,ri={0},result1=0,tm={3} where di={2} and tunnel={1}",
                    (byte)1, tunnel, sid, CommonHandler.DateTimeTolong(DateTime.Now)), 30000);
            }
            return false;
        }

        /// <summary>
        /// 读取指定设备通道读取的卡
        /// </summary>
        /// <param name="door">设备通道</param>
        /// <returns>读取到的卡号</returns>
        public virtual long getReadCardId(Door door)
        {
            long rst = 0;

            if (door == null)
                return 0;

            int tunnel = getDoorIndex(door.doorType, false);
            if (tunnel > 0)
            {
                // Reads only a row with ACK 0 and RI 1 for this tunnel, meaning a request of the
                // kind startReadCardId writes whose ack has since become 0.
                DataTable dt = SQLManagement.SendWithReceipt(string.Format(
                  "SELECT RESULT1 FROM ACCESSTunnel_REQUEST WHERE DI={0} AND ACK=0 AND RI={1} and tunnel={2}",
                  sid, (byte)1, tunnel), 30000);

                if (dt != null)
                {
                    // Returns 0 when there is no row, the value is blank, or it does not parse as
                    // Int64, because TryParse writes 0 on failure. A card number of 0 therefore
                    // cannot be told apart from no read.
                    if (dt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dt.Rows[0][0].ToString()))
                        Int64.TryParse(dt.Rows[0][0].ToString(), out rst);
                }
            }
            return rst;
        }

        public bool importDevData()
        {
            // importDevData, refreshAccessControllerPrivilege and copyDataFromAnotherDevice each
            // set the device's access_request row to ack 255 with a different ri: 1 here, 4 for
            // refresh, and 5 for copy, which also puts the source device number in parm1.
            return SQLManagement.SendWithNoReceipt(string.Format("update access_request set ack=255,ri=1 where di={0} ",
                    sid), 30000);
        }

        public bool refreshAccessControllerPrivilege()
        {
            return SQLManagement.SendWithNoReceipt(string.Format("update access_request set ack=255,ri=4 where di={0} ",
                    sid), 30000);
        }

        public bool copyDataFromAnotherDevice(int srcDi)
        {
            return SQLManagement.SendWithNoReceipt(string.Format("update access_request set ack=255,ri=5,parm1={1} where di={0} ",
                sid, srcDi), 30000);
        }

        /// <summary>
        /// 停止读卡机读卡
        /// </summary>
        /// <param name="door">通道</param>
        /// <returns>是否成功</returns>
        public virtual bool StopAccessTunnelRequest(Door door)
        {
            if (door == null)
                return false;
            int tunnel = getDoorIndex(door.doorType, false);
            // Sets ack 0 only on the ri 1 row of this tunnel, using the same unfolded numbering as
            // startReadCardId.
            if (tunnel > 0)
                return SQLManagement.SendWithNoReceipt(string.Format("update accesstunnel_request set ack=0  where di={0} and tunnel={1} and ri={2}",
                    sid, tunnel, (byte)1), 30000);
            else
                return false;


        }


        /// <summary>
        /// 停止读卡机读卡
        /// </summary>
        /// <returns>是否成功</returns>
        public virtual bool StopAccessTunnelRequest()
        {
            // Sets ack 0 on every ri 1 row of this device, whatever the tunnel.
            return SQLManagement.SendWithNoReceipt(string.Format("update accesstunnel_request set ack=0  where di={0} and ri={1}",
                sid, (byte)1), 30000);

        }

        /// <summary>
        /// 停止指纹机采集指纹
        /// </summary>
        /// <param name="door">通道</param>
        /// <returns>是否成功</returns>
        public virtual bool StopFingerRequest(Door door)
        {
            if (door == null)
                return false;
            // Fingerprint requests store folded 1-to-5 numbers in ti, so a door found at position
            // 8 stops ti 3.
            byte tunnel = getDoorIndex(door.doorType, true);
            if (tunnel > 0)
                return SQLManagement.SendWithNoReceipt(string.Format("update fingerRequest set ack=0  where di={0} and ti={1}",
                    sid, tunnel), 30000);
            else
                return false;

        }


        /// <summary>
        /// 查询指定设备类型的通道是否可以发送采集请求
        /// </summary>
        /// <param name="door">指定设备类型的通道类型</param>
        /// <returns>true,可以添加新的指纹采集请求;false,不可以添加新的指纹采集请求</returns>
        public virtual bool CanSendFingerRequest(Door door)
        {
            if (door == null)
                return false;
            byte tunnel = getDoorIndex(door.doorType, true);

            if (tunnel > 0)
            {
                // Because of the folding, tunnel is always 1 to 5 here.
                return CanSendFingerRequest(tunnel);
            }
            else
            {
                return false;
            }
        }

        public bool CanSendFingerRequest(byte tunnel)
        {
            bool rst = false;
            // Any tunnel outside 1 to 5 returns false without querying.
            if (tunnel > 0 && tunnel < 6)
            {
                // Returns true only when a fingerRequest row for this device and ti joins an
                // access_request row for the same device, both acks are 0 to 200, and onl is 1. A
                // null result also gives false.
                DataTable dt = SQLManagement.SendWithReceipt(string.Format(
                    "select FINGERREQUEST.di from fingerrequest join ACCESS_REQUEST on FINGERREQUEST.di=ACCESS_REQUEST.DI where ACCESS_REQUEST.ack between 0 and 200  and FINGERREQUEST.ack between 0 and 200 and FINGERREQUEST.di={0} and ti={1} and onl=1 ",
                    sid, tunnel), 30000);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                        rst = true;
                }
            }

            return rst;
        }

        public bool CanSendAccessRequest()
        {
            bool rst = false;
            // Uses the same join without the ti or onl filter. It returns true when any
            // fingerprint request row of this device and the device's access_request row both have
            // ack 0 to 200.
            DataTable dt = SQLManagement.SendWithReceipt(string.Format(
                    "select distinct ACCESS_REQUEST.di from fingerrequest join ACCESS_REQUEST on FINGERREQUEST.di=ACCESS_REQUEST.DI where ACCESS_REQUEST.ack between 0 and 200  and FINGERREQUEST.ack between 0 and 200 and ACCESS_REQUEST.di={0}",
                    sid), 30000);

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                    rst = true;
            }
            return rst;
        }

        public bool IsDoingAccessTunnelRequest(int tunnel)
        {
            // Starts true and turns false only when the query returns rows, so a null result reads
            // as true and makes startReadCardId return false.
            bool rst = true;
            // Example: with centerverifyTimeOut 30, the cutoff is now minus 30 seconds. A row with
            // ack 0 to 199, or with tm between 0 and that cutoff, makes the method return false.
            DataTable dt = SQLManagement.SendWithReceipt(string.Format(
                    "select * from accesstunnel_request where di={0} and tunnel={1} and ((ack between 0 and 199) or (tm between 0 and {2}))",
                    sid, tunnel, CommonHandler.DateTimeTolong(DateTime.Now.AddSeconds(-EnvironmentInfo.centerverifyTimeOut))), 30000);

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                    rst = false;
            }
            return rst;
        }

        public bool IsDoingAccessRequest()
        {
            bool rst = false;
            // Ack 200 to 255 counts as in progress, which includes the 255 written by
            // importDevData and its siblings.
            DataTable dt = SQLManagement.SendWithReceipt(string.Format(
                "select di from access_request where ack between 200 and 255 and di={0}",
                sid), 30000);

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                    rst = true;
            }
            return rst;
        }

        /// <summary>
        /// 查询指定设备类型的通道是否正在采集指纹
        /// </summary>
        /// <param name="door">定设备类型的通道类型</param>
        /// <returns>true,有指纹采集请求正在处理;false,无指纹采集请求正在处理</returns>
        public virtual bool IsDoingFingerRequest(Door door)
        {
            bool rst = false;
            if (door == null)
                return false;
            // The folded result is always 0 to 5, so the range check passes for every matched
            // door.
            int tunnel = getDoorIndex(door.doorType, true);
            if (tunnel > 0 && tunnel < 6)
            {
                rst = IsDoingFingerRequest((byte)tunnel);
            }
            return rst;
        }
        
        /// <summary>
        /// 判断是否正在进行指纹采集
        /// </summary>
        /// <param name="tunnel"></param>
        /// <returns></returns>
        public bool IsDoingFingerRequest(byte tunnel)
        {
            bool rst = false;
            // Any positive tunnel is queried here; the 1-to-5 limit comes only from the Door
            // overload's folding.
            if (tunnel > 0)
            {
                DataTable dt = SQLManagement.SendWithReceipt(string.Format(
                    "select di from fingerrequest where ack between 200 and 255 and di={0} and ti={1}",
                    sid, tunnel), 30000);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                        rst = true;
                }
            }
            return rst;
        }

        /// <summary>
        /// 在指纹采集请求队列开始指定设备类型的通道的远程采集
        /// </summary>
        /// <param name="emp">请求员工的信息</param>
        /// <param name="door">指定的通道类型</param>
        /// <returns>是否成功</returns>
        public virtual bool startRemoteFinger(Employee emp, Door door, Finger finger)
        {
            if (emp == null || door == null || finger == null)
                return false;

            // The folded number goes into ti, so the card door and the fingerprint/IC slot of the
            // same number address the same fingerRequest row.
            byte tunnel = getDoorIndex(door.doorType, true);

            if (tunnel > 0)
            {
                // Sets ci 1 and ack 255, records the employee's sid in wi, and stores the finger
                // id cast to int in fi. resetFinger writes ci 2 to the same table.
                return SQLManagement.SendWithNoReceipt(string.Format("update fingerRequest set ci=1,ack=255, wi={2},fi={3} where di={0} and ti={1} ",
                    sid, tunnel, emp.sid, (int)finger.fingerID), 30000);
            }
            return false;
        }

        /// <summary>
        /// 将采集请求标记为超时
        /// </summary>
        /// <param name="door">通道</param>
        /// <returns>是否成功</returns>
        public virtual bool RemoteFingerTimeout(Door door)
        {
            // door is dereferenced without a null check, so callers must pass a non-null door.
            byte tunnel = getDoorIndex(door.doorType, true);

            if (tunnel > 0)
            {
                // Only rows whose ack is still above 200 become 101, so a request that has already
                // reached ack 0 keeps its result.
                return SQLManagement.SendWithNoReceipt(string.Format("update fingerRequest set ack=101  where di={0} and ti={1} and ack>200 ",
                    sid, tunnel), 30000);
            }
            return false;
        }

        /// <summary>
        /// 判断指定通道是否采集失败
        /// </summary>
        /// <param name="door">检验的通道类型</param>
        /// <returns>true,采集成功;false,采集失败</returns>
        public virtual bool getRemoteFingerResult(Door door)
        {
            bool rst = false;
            if (door == null)
                return false;
            int tunnel = getDoorIndex(door.doorType, true);

            if (tunnel > 0)
            {

                // True only when the row has reached ack 0. Pending rows and rows marked 101 by
                // RemoteFingerTimeout both give false.
                DataTable dt = SQLManagement.SendWithReceipt(string.Format(
                  "select di from fingerrequest where ack=0 and di={0} and ti={1}",
                  sid, tunnel), 30000);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                        rst = true;
                }
            }

            return rst;
        }

        /// <summary>
        /// 恢复指定指静脉机的采集请求，即取消采集请求。
        /// </summary>
        /// <param name="mi">指静脉机编号</param>
        /// <returns>是否成功</returns>
        public bool resetFinger(int mi)
        {
            // mi goes straight into ti with no range check or folding. The statement sets ack 255
            // with ci 2, rather than the ci 1 used by startRemoteFinger.
            return SQLManagement.SendWithNoReceipt(
                string.Format("update fingerRequest set ack=255 ,ci=2  where di={0} and ti={1}"
                , sid, mi), 30000);
        }

        /// <summary>
        /// 获取门禁控制器最新的设备状态事件
        /// </summary>
        /// <returns>事件记录</returns>
        public override Event.Event getLastStatusEvent()
        {
            // Picks the row with the highest vi among this device's rows in tablename where at
            // least one of sr, sa, sb, sc or sd is above -1. The constant columns give fixed
            // values for the extra fields in the row passed to getEventFromRow.
            DataTable dt = SQLManagement.SendWithReceipt(string.Format(
                        "select first 1 VI, DI, ETM, ET, ER, SA, SB, SC, SD, SR, EI, EO, EC, EP," +
                        "'false' as reportCamera,-1 as cameraTunnel, 1 as terminate,'false' as updConfrim,1 as confirm,'' as ed,'' as ee,2 as ek " +
                        "from {0} where (sr>-1 or sa>-1 or sb>-1 or sc>-1 or sd>-1) and di={1} order by vi desc",
                        tablename, sid), 30000);
            // Returns null when the query fails or no row matches.
            if (dt != null && dt.Rows.Count == 1)
            {
                Event.EventManagement em = new Event.EventManagement();
                return em.getEventFromRow(dt.Rows[0]);
            }
            else
                return null;
        }

        /// <summary>
        /// 更新门禁控制器
        /// </summary>
        /// <returns>是否成功</returns>
        public virtual bool update()
        {
            bool rst = false;

            // Placeholder 11 is sid and 12 to 16 are the IC doors, so the arguments after sid must
            // stay in ic1 to ic5 order. Each door type is written as a byte and tailgateType as an
            // int into dc.
            rst = SQLManagement.SendWithNoReceipt(string.Format(
                              "update access_dev set dc={0},r1={1},r2={2},r3={3},r4={4},r5={5},f1={6},f2={7},f3={8},f4={9},f5={10},ic1={12},ic2={13},ic3={14},ic4={15},ic5={16} where di={11}",
                              (int)tailgateType, (byte)door1.doorType, (byte)door2.doorType, (byte)door3.doorType, (byte)door4.doorType, (byte)door5.doorType,
                              (byte)fingerDoor1.doorType, (byte)fingerDoor2.doorType, (byte)fingerDoor3.doorType, (byte)fingerDoor4.doorType, (byte)fingerDoor5.doorType, sid,
                              (byte)icDoor1.doorType, (byte)icDoor2.doorType, (byte)icDoor3.doorType, (byte)icDoor4.doorType, (byte)icDoor5.doorType),
                              30000);

            return rst;
        }

        /// <summary>
        /// 发送门禁类型控制器的输出控制命令
        /// </summary>
        /// <param name="type">输出控制类型</param>
        /// <returns>是否成功</returns>
        public bool sendAccessOutputCommand(RemoteOutPutControlType type)
        {
            // The output type travels in parm1. The return value is whatever excuteCmd reports for
            // this device's command.
            CmdInfo cmd = new CmdInfo();
            cmd.device = this;
            cmd.cmdType = CmdType.AccessOutputCmd;
            cmd.parm1 = (byte)type;
            return cmd.excuteCmd();
        }

       /// <summary>
       /// 发送输出3控制门禁高级方位
       /// </summary>
        public void sendRemoteOutPut3()
        {
            // Sends OutputControl3 only when no cht row with ct 8 and ack 200 to 255 exists for
            // this device, or the query returned null. A repeat call made while such a row is
            // pending sends nothing.
            DataTable dt = SQLManagement.SendWithReceipt(string.Format("select first 1 * from cht where ct=8 and ack between 200 and 255 and di={0}", sid), 30000);
            if ((dt == null) || (dt.Rows.Count == 0))
            {
                this.sendAccessOutputCommand(RemoteOutPutControlType.OutputControl3);
            }
        }
    }
}
