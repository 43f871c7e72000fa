/*
 * Models one ACCESS_SPECIAL row of an access device, loaded by fillData and written back by save.
 * Several ints are bit masks exposed as bool properties: doorType for doors, timerEnable for five
 * time periods, and a private outPutOperation for four outputs. Times are stored as HHmmss
 * integers and mirrored as DateTime properties for editing. The id value decides whether the
 * privilege is read and written through SinglePriType (id 2) or through PriType. The show
 * properties work out what an editor should display from id, PriType and operationTypeEnum.
 */
using DalsaVo;
using TorriMex.ServiceOperation.Device;
using System;
using System.Data;
using System.Globalization;

namespace TorriMex.ServiceOperation.AccessSystem
{
    /// <summary>
    /// 设备特殊操作配置
    /// </summary>
    public class AccessSpecial : IFillData
    {

        /// <summary>
        /// id:  2 单独门禁  1 组合、双人
        /// </summary>
        public int id;
        /// <summary>
        /// 关联设备
        /// </summary>
        public AccessDevice dev { get; set; }
        /// <summary>
        /// doorA  最低位 ， doorB 令外一位      doorC再外一位
        /// </summary>
        public int doorType { get; set; }

        /// <summary>
        /// Backing field for PriType. It is not an auto-property because its setter has a side
        /// effect.
        /// </summary>
        private PriOperationType _PriType;

        /// <summary>
        /// 远程开门的权限类型
        /// </summary>
        public PriOperationType PriType
        {
            get { return _PriType; }
            set
            {
                _PriType = value;
                // For a row whose id is not 2, choosing Combo forces the operation to Output.
                // During fillData the OPERATIONTYPE column later overrides this, so it mainly
                // affects edits made after loading.
                if (!showSingle && value == PriOperationType.Combo)
                {
                    operationTypeEnum = SpecialOperationType.Output;

                }
            }
        }

        //单人远程开门的权限类型
        public SinglePriOperationType SinglePriType { get; set; }
        /// <summary>
        /// 操作选项 ：打开第1输出  打开第2输出，打开第3输出, 打开第4输出
        /// </summary>
        public int OperationType { get; set; }
        /// <summary>
        /// 远程控制输出延时
        /// </summary>
        public int delayMs { get; set; }
        /// <summary>
        /// 操作类型枚举
        /// </summary>
        public SpecialOperationType operationTypeEnum { get; set; }

        /// <summary>
        /// 指示输出编辑界面是否要显示
        /// </summary>
        public bool showOutput
        {
            // True when the operation is Output, which is when the four outPut flags apply.
            get { return operationTypeEnum == SpecialOperationType.Output; }
        }
        /// <summary>
        /// 指示操作选项编辑界面是否要显示
        /// </summary>
        public bool showOption
        {
            // Single rows show the option. Other rows show it unless PriType is Combo, which
            // matches the setter that forces Output in that case.
            get { return showSingle || PriType != PriOperationType.Combo; }
        }
        /// <summary>
        /// 指示权限编辑界面是否要显示
        /// </summary>
        public bool showSingle
        {
            // id 2 marks the single-person configuration. getSingleByDevice and getComboByDevice
            // ask for ids 2 and 1.
            get { return id == 2; }
        }
        /// <summary>
        /// 起始时间1 小时分钟秒
        /// </summary>
        public int time1Start { get; set; }

        /// <summary>
        /// 结束时间1
        /// </summary>
        public int time1End { get; set; }

        /// <summary>
        /// 时间段是否有效
        /// </summary>
        public int timerEnable { get; set; }
        /// <summary>
        /// 门A有效
        /// </summary>
        public bool doorAEnable
        {
            // doorType bit layout: 0x1 is door A, 0x2 is B, 0x4 is C, 0x8 is D and 0x10 is the
            // cash room door. For example, doorType 19 (0x13) enables A, B and the cash room door.
            // Each setter sets or clears only its own bit.
            get { return (doorType & 0x1) > 0; }
            set
            {
                if (value)
                {
                    doorType |= 0x1;
                }
                else
                {
                    // ~0x1 has every bit set except bit 0, so the AND clears door A and keeps the
                    // other door bits.
                    doorType &= (~0x1);
                }
            }
        }
        /// <summary>
        /// 门B有效
        /// </summary>
        public bool doorBEnable
        {
            get { return (doorType & 0x2) > 0; }
            set
            {
                if (value)
                {
                    doorType |= 0x2;
                }
                else
                {
                    doorType &= (~0x2);
                }
            }
        }
        /// <summary>
        /// 门C
        /// </summary>
        public bool doorCEnable
        {
            get { return (doorType & 0x4) > 0; }
            set
            {
                if (value)
                {
                    doorType |= 0x4;
                }
                else
                {
                    doorType &= (~0x4);
                }
            }
        }
        /// <summary>
        /// 门D
        /// </summary>
        public bool doorDEnable
        {
            get { return (doorType & 0x8) > 0; }
            set
            {
                if (value)
                {
                    doorType |= 0x8;
                }
                else
                {
                    doorType &= (~0x8);
                }
            }
        }
        /// <summary>
        /// 加钞间门
        /// </summary>
        public bool doorCashEnable
        {
            get { return (doorType & 0x10) > 0; }
            set
            {
                if (value)
                {
                    doorType |= 0x10;
                }
                else
                {
                    doorType &= (~0x10);
                }
            }
        }

        /// <summary>
        /// //开始时间1
        /// </summary>
        public DateTime time1S { get { return shortToDateTime(time1Start); } set { time1Start = int.Parse(value.ToString("HHmmss")); } }
        /// <summary>
        /// Formats an HHmmss integer as HH:mm:ss by left-padding it to six digits, so 83000 becomes
        /// 083000 and then 08:30:00. Zero gives 00:00:00, and a negative value gives an empty
        /// string.
        /// </summary>
        private string shortToString(int time)
        {
            System.Text.StringBuilder t = new System.Text.StringBuilder();
            if (time > 0)
            {
                string tTime = time.ToString().PadLeft(6, '0');
                t.Append(tTime.Substring(0, 2));
                t.Append(":");
                t.Append(tTime.Substring(2, 2));
                t.Append(":");
                t.Append(tTime.Substring(4, 2));

            }
            else if (time == 0)
            {
                t.Append("00:00:00");
            }
            else
                t.Append("");
            return t.ToString();

        }
        /// <summary>
        /// ParseExact needs exactly HH:mm:ss with hours 00 to 23. The empty string from a negative
        /// value, or a stored value such as 250000, therefore throws a FormatException. Because the
        /// text has no date, the result carries the current date.
        /// </summary>
        private DateTime shortToDateTime(int shortDate)
        {
            return DateTime.ParseExact(shortToString(shortDate), "HH:mm:ss", CultureInfo.InvariantCulture);           
        }

        /// <summary>
        /// Every column is read with int.Parse, so a blank or non-numeric cell throws and leaves
        /// the object partly filled. The ten time columns are raw HHmmss values.
        /// </summary>
        public void fillData(DataRow row)
        {
            time1Start = int.Parse(row["START1"].ToString());
            time1End = int.Parse(row["END1"].ToString());

            time2Start = int.Parse(row["START2"].ToString());
            time2End = int.Parse(row["END2"].ToString());

            time3Start = int.Parse(row["START3"].ToString());
            time3End = int.Parse(row["END3"].ToString());

            time4Start = int.Parse(row["START4"].ToString());
            time4End = int.Parse(row["END4"].ToString());

            time5Start = int.Parse(row["START5"].ToString());
            time5End = int.Parse(row["END5"].ToString());

            // id must be set before PriType and updatePri, because both consult showSingle, which
            // reads id.
            id = int.Parse(row["id"].ToString());
            timerEnable = int.Parse(row["ValidTimer"].ToString());
            doorType = int.Parse(row["DOORTYPE"].ToString());
            // PRITYPE is cast to PriOperationType for every row. On a row whose id is not 2, a
            // Combo value triggers the setter's switch to Output, which the OPERATIONTYPE handling
            // below then replaces.
            PriType = (PriOperationType)int.Parse(row["PRITYPE"].ToString());

            // Stores PRITYPE in SinglePriType for id 2, and otherwise assigns PriType again.
            updatePri(row);
            OperationType = int.Parse(row["OPERATIONTYPE"].ToString());
            // OPERATIONTYPE 1 means open door. Any other value is an output mask kept in
            // outPutOperation; for example, 6 sets outPut1 and outPut2. The output flags use bits
            // 0x02 to 0x10, which leaves 0x01 for the open-door code.
            if (OperationType == 1)
            {
                operationTypeEnum = SpecialOperationType.OpenDoor;
            }
            else
            {
                operationTypeEnum = SpecialOperationType.Output;
                // The raw value is kept so the outPut1 to outPut4 getters can test its bits.
                outPutOperation = OperationType;
            }
            // DELAYMS is the remote output delay. save writes it back unchanged.
            delayMs = int.Parse(row["DELAYMS"].ToString());
        }
        //解析权限信息
        private void updatePri(DataRow row)
        {
            if (showSingle)
            {
                SinglePriType = (SinglePriOperationType)int.Parse(row["PRITYPE"].ToString());
            }
            else
            {
                PriType = (PriOperationType)int.Parse(row["PRITYPE"].ToString());
            }
        }
        //获取权限
        private int getPri()
        {
            // Inverse of updatePri: returns SinglePriType for id 2 and PriType otherwise, so save
            // writes the same field that fillData read.
            if (showSingle)
            {
                return (int)SinglePriType;
            }
            else
            {
                return (int)PriType;
            }
        }
        //内部变量
        private int outPutOperation = 0;
        /// <summary>
        /// 输出1，是否有效
        /// </summary>
        public bool outPut1
        {
            // outPutOperation layout: 0x02 is output 1, 0x04 output 2, 0x08 output 3 and 0x10
            // output 4. It starts at 0 and is filled from the row only when OPERATIONTYPE is not
            // 1.
            get { return (outPutOperation & 0x02) > 0; }
            set
            {
                if (value)
                {
                    outPutOperation |= 0x02;
                }
                else
                {
                    outPutOperation &= (~0x02);
                }
            }
        }
        /// <summary>
        /// 输出2，是否有效
        /// </summary>
        public bool outPut2
        {
            get { return (outPutOperation & 0x04) > 0; }
            set
            {
                if (value)
                {
                    outPutOperation |= 0x04;
                }
                else
                {
                    outPutOperation &= (~0x04);
                }
            }
        }
        /// <summary>
        /// 输出3，是否有效
        /// </summary>
        public bool outPut3
        {
            get { return (outPutOperation & 0x08) > 0; }
            set
            {
                if (value)
                {
                    outPutOperation |= 0x08;
                }
                else
                {
                    outPutOperation &= (~0x08);
                }
            }
        }
        /// <summary>
        /// 输出4，是否有效
        /// </summary>
        public bool outPut4
        {
            get { return (outPutOperation & 0x10) > 0; }
            set
            {
                if (value)
                {
                    outPutOperation |= 0x10;
                }
                else
                {
                    outPutOperation &= (~0x10);
                }
            }
        }
        /// <summary>
        /// 时间段1
        /// </summary>
        public bool timer1Enable
        {
            // timerEnable layout: bit 0x01 is period 1, rising to 0x10 for period 5, matching the
            // START and END column pairs. For example, ValidTimer 5 (0x05) enables periods 1 and
            // 3.
            get { return (timerEnable & 0x01) > 0; }
            set
            {
                if (value)
                {
                    timerEnable |= 0x01;
                }
                else
                {
                    timerEnable &= (~0x01);
                }
            }
        }
        /// <summary>
        /// 时间段2
        /// </summary>
        public bool timer2Enable
        {
            get { return (timerEnable & 0x02) > 0; }
            set
            {
                if (value)
                {
                    timerEnable |= 0x02;
                }
                else
                {
                    timerEnable &= (~0x02);
                }
            }
        }
        /// <summary>
        /// 时间段3
        /// </summary>
        public bool timer3Enable
        {
            get { return (timerEnable & 0x04) > 0; }
            set
            {
                if (value)
                {
                    timerEnable |= 0x04;
                }
                else
                {
                    timerEnable &= (~0x04);
                }
            }
        }
        /// <summary>
        /// 时间段4
        /// </summary>
        public bool timer4Enable
        {
            get { return (timerEnable & 0x08) > 0; }
            set
            {
                if (value)
                {
                    timerEnable |= 0x08;
                }
                else
                {
                    timerEnable &= (~0x08);
                }
            }
        }
        /// <summary>
        /// 时间段5
        /// </summary>
        public bool timer5Enable
        {
            get { return (timerEnable & 0x10) > 0; }
            set
            {
                if (value)
                {
                    timerEnable |= 0x10;
                }
                else
                {
                    timerEnable &= (~0x10);
                }
            }
        }
        /// <summary>
        /// 结束时间1
        /// </summary>
        public DateTime time1E { get { return shortToDateTime(time1End); } set { time1End = int.Parse(value.ToString("HHmmss")); } }
        /// <summary>
        /// 起始时间2
        /// </summary>
        public DateTime time2S { get { return shortToDateTime(time2Start); } set { time2Start = int.Parse(value.ToString("HHmmss")); } }
        /// <summary>
        /// 结束时间2
        /// </summary>
        public DateTime time2E { get { return shortToDateTime(time2End); } set { time2End = int.Parse(value.ToString("HHmmss")); } }

        /// <summary>
        /// 起始时间2 小时分钟秒
        /// </summary>
        public int time2Start { get; set; }

        /// <summary>
        /// 结束时间2
        /// </summary>
        public int time2End { get; set; }

        /// <summary>
        /// 起始时间3 小时分钟秒
        /// </summary>
        public int time3Start { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public int time3End { get; set; }
        /// <summary>
        /// 起始时间3
        /// </summary>
        public DateTime time3S { get { return shortToDateTime(time3Start); } set { time3Start = int.Parse(value.ToString("HHmmss")); } }
        /// <summary>
        /// 结束时间3
        /// </summary>
        public DateTime time3E { get { return shortToDateTime(time3End); } set { time3End = int.Parse(value.ToString("HHmmss")); } }

        /// <summary>
        /// 起始时间4 小时分钟秒
        /// </summary>
        public int time4Start { get; set; }

        /// <summary>
        /// 结束时间4
        /// </summary>
        public int time4End { get; set; }
        /// <summary>
        /// 起始时间4
        /// </summary>
        public DateTime time4S { get { return shortToDateTime(time4Start); } set { time4Start = int.Parse(value.ToString("HHmmss")); } }
        /// <summary>
        /// 结束时间4
        /// </summary>
        public DateTime time4E { get { return shortToDateTime(time4End); } set { time4End = int.Parse(value.ToString("HHmmss")); } }
        /// <summary>
        /// 起始时间5 小时分钟秒
        /// </summary>
        public int time5Start { get; set; }

        /// <summary>
        /// 结束时间5
        /// </summary>
        public int time5End { get; set; }
        /// <summary>
        /// 起始时间5
        /// </summary>
        public DateTime time5S
        {
            get { return shortToDateTime(time5Start); }
            // The setter keeps only the time of day. For example, 08:30:00 is written as the text
            // 083000 and stored as 83000. Every time S and time E property follows the same
            // pattern.
            set { time5Start = int.Parse(value.ToString("HHmmss")); }
        }
        /// <summary>
        /// 结束时间5
        /// </summary>
        public DateTime time5E { get { return shortToDateTime(time5End); } set { time5End = int.Parse(value.ToString("HHmmss")); } }

        /// <summary>
        /// 保存特殊操作配置
        /// </summary>
        /// <param name="di">子设备di编号</param>
        /// <returns></returns>
        public bool save(int di)
        {
            //如果操作类型是打开门
            if (operationTypeEnum == SpecialOperationType.OpenDoor)
            {
                // An open-door operation is saved as 1. An Output operation saves the output mask,
                // which is 0 when no output flag is set.
                OperationType = 1;
            }
            else
                OperationType = outPutOperation;
            //更新设备特殊设置表
            string cmd = string.Format("update ACCESS_SPECIAL set DOORTYPE={0},PRITYPE={1},ValidTimer ={2},START1 ={3},END1={4},START2 ={5},END2={6},START3 ={7},END3={8},START4 ={9},END4={10},START5 ={11},END5={12},OPERATIONTYPE ={13}, DELAYMS={14} where id={15} and di={16}", doorType, getPri(), timerEnable, time1Start, time1End, time2Start, time2End, time3Start, time3End, time4Start, time4End, time5Start, time5End, OperationType, delayMs, id, di);
            // The row is matched on id and on the di argument, not on dev. The method returns the
            // helper's success flag, and the only field it changes is OperationType.
            bool bRes = Basic.SQLManagement.SendWithNoReceipt(cmd);
            return bRes;
        }
    }
}
