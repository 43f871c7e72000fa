/*
 * Holds one cabin controller reading from a DataRow. fillData stores the date column as text and
 * parses the record-number, occupancy, lock, tamper-alarm and lock-function columns as integers.
 * Ren, LockStatus, FcalarmStatus and Bs turn these integers into labels with a greater-than-zero
 * test. The es, ei and eo words are decoded with the same bit layout as the other cabin status
 * class; lockStatus and doorStatus depend on deviceStatus, so es decides how ei is read.
 */
using System;
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.DeviceStatus
{
    /// <summary>
    /// 监舱控制器的状态
    /// </summary>
    public class MilaNixCabinControllerStatus : ControllerStatus
    {
        private int RecordNums;
        private int havePeople;  //当前舱内有无人员
        private int Lock;        //舱锁状态
        private int Fcalarm;     //防拆报警状态
        private int bs;          //闭锁功能状态

        /// <summary>
        /// Each starts at -1, the no-reading value that bAvailable tests.
        /// </summary>
        private short es = -1;
        private short ei = -1;
        private short eo = -1;

        public MilaNixCabinControllerStatus() { }

        public string RecordNum { get { return RecordNums.ToString(); } }
        public string DevTime { get; private set; }

        /// <summary>
        /// Any positive count reads as 有人, so 1 and 3 give the same label; zero or a negative count
        /// gives 无人.
        /// </summary>
        public string Ren
        {
            get
            {
                return havePeople > 0 ? "有人" : "无人";
            }
        }

        public string LockStatus
        {
            get
            {
                return Lock > 0 ? "上锁" : "未上锁";
            }
        }

        public string FcalarmStatus
        {
            get
            {
                return Fcalarm > 0 ? "处于防拆报警中" : "没有防拆报警";
            }
        }

        public string Bs
        {
            get
            {
                return bs > 0 ? "锁闭" : "常开";
            }
        }

        /// <summary>
        /// DevTime is set before the try block, so it updates even when a later parse fails.
        /// </summary>
        public override void fillData(System.Data.DataRow row)
        {
            DevTime = row["date"].ToString();
            // The parses run in order, and an exception from any one is swallowed, so fields after
            // the failing column keep their earlier values. For example, an empty lock column
            // leaves Lock, Fcalarm and bs as they were, while RecordNums and havePeople are
            // updated.
            try
            {
                RecordNums = int.Parse(row["RecordNum"].ToString());
                havePeople = int.Parse(row["renNum"].ToString());
                Lock = int.Parse(row["lock"].ToString());
                Fcalarm = int.Parse(row["Fcalarm"].ToString());
                bs = int.Parse(row["Bs"].ToString());
            }
            catch { }
        }

        public bool bAvailable
        {
            get
            {
                return es < 0 || ei < 0 || eo < 0 ? false : true;
            }
        }

        /// <summary>
        /// es bit 64 picks the lock kind. With 专用锁, ei bit 32 clear gives 上锁; otherwise, ei bit 16
        /// set gives 上锁.
        /// </summary>
        public string lockStatus
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if (deviceStatus.Contains("专用锁"))
                {
                    if ((ei & 32) == 0)
                        builder.Append("上锁");
                    if ((ei & 32) > 0)
                        builder.Append("开锁");
                }
                else
                {
                    if ((ei & 16) > 0)
                        builder.Append("上锁");
                    else
                        builder.Append("开锁");
                }

                return builder.ToString();
            }
        }

        public string doorStatus
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if (deviceStatus.Contains("专用锁"))
                {
                    if ((ei & 16) > 0)
                        builder.Append("打开");
                    else
                        builder.Append("关闭");
                }
                else
                {
                    if ((ei & 16) > 0)
                        builder.Append("关闭");
                    else
                        builder.Append("未知");
                }

                return builder.ToString();
            }
        }

        public string outputStatus
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if ((eo & 1) > 0)
                    builder.Append("通风设备打开");
                else
                    builder.Append("通风设备关闭");

                if ((eo & 2) > 0)
                    builder.Append(" 照明设备打开");
                else
                    builder.Append("  照明设备关闭");

                if ((eo & 4) > 0)
                    builder.Append("  广告设备打开");
                else
                    builder.Append("  广告设备关闭");

                return builder.ToString();
            }
        }

        /// <summary>
        /// With both ei bits 1 and 2 set, no case matches and the text is empty.
        /// </summary>
        public string inUsing
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if ((ei & 1) > 0 && (ei & 2) == 0)
                    builder.Append("有人");

                if ((ei & 1) == 0 && (ei & 2) == 0)
                    builder.Append("无人");

                if ((ei & 1) == 0 && (ei & 2) > 0)
                    builder.Append("多人");

                return builder.ToString();
            }
        }

        /// <summary>
        /// Builds labels from es bits 64, 32 and 16; the lock kind comes first, and the Contains
        /// test in lockStatus and doorStatus looks for it.
        /// </summary>
        public string deviceStatus
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if ((es & 64) > 0)
                    builder.Append("专用锁");
                else
                    builder.Append("电磁锁");

                if ((es & 32) > 0)
                    builder.Append("        常开模式");
                else
                    builder.Append("        常闭模式");

                if ((es & 16) > 0)
                    builder.Append("      红外对射");
                else
                    builder.Append("      红外幕帘");

                return builder.ToString();
            }
        }
    }
}
