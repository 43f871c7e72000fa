/*
 * Holds one stored event row: its SysaNiaEvent description plus the raw door, lock and controller
 * codes, a confirmation flag and a time. fillData reads a row that must carry the confirm, di, sr,
 * ei, eo, sa, sb, sc and sd columns. addStatus later turns those codes into a status object for a
 * given device. haveImages marks the event's row, after a delay, in the table named for the
 * current day.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.DeviceStatus;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TorriMex.ServiceOperation.Event
{
    public class Event : DalsaVo.IFillData
    {
        /// <summary>
        /// Lock codes stay 0 when the row has no matching column.
        /// </summary>
        public short LockA = 0;
        public short LockB = 0;
        public short LockC = 0;
        public short LockD = 0;
        public short LockS = 0;
        public int fromSource = 0;
        /// <summary>
        /// sid is the row key vi; haveImages uses it to find the event's row.
        /// </summary>
        public Event(long sid)
        {
            sysaniaEvent = new SysaNiaEvent();
            this.sid = sid;
        }
        #region 状态
        public ControllerStatus status { get; set; }
        /// <summary>
        /// -1 means the value was not read from a row; haveStatus treats any value of 0 or more as
        /// present.
        /// </summary>
        private short sr = -1, ei = -1, eo = -1, sa = -1, sb = -1, sc = -1, sd = -1;
        public EventSource eventSource { get; set; }
        public String verifyUser { get; set; }
        public int di { get; set; }

        public long sid { get; set; }

        public bool bConfrimed { get; set; }

        /// <summary>
        /// Confirmation text is shown only for events whose level is not GeneralEvent; general
        /// events and a missing sysaniaEvent give an empty string.
        /// </summary>
        public String EventStatusString
        {
            get
            {
                if (sysaniaEvent != null && sysaniaEvent.eventLevel != EventLevel.GeneralEvent)
                {
                    if (bConfrimed)
                    {
                        return "已确认";
                    }
                    return "未确认";
                }
                else
                    return string.Empty;
            }
        }
        public String strEventTime
        {
            get
            {
                return eventTime.ToString(EnvironmentInfo.normalDateTimeFormat);
            }

        }

        /// <summary>
        /// eo is not checked, so a row with only eo set still reports no status.
        /// </summary>
        public bool haveStatus
        {
            get
            {
                if (sr >= 0 || sa >= 0 || sb >= 0 || sc >= 0 || sd >= 0 || ei >= 0)
                    return true;
                else
                    return false;

            }

        }


        #endregion
        public System.DateTime eventTime { get; set; }

        public SysaNiaEvent sysaniaEvent { get; private set; }
        #region 事件
        public void fillData(DataRow row)
        {
            this.sysaniaEvent.fillData(row);

            // Any nonzero confirm value counts as confirmed.
            int confirmResult = short.Parse(row["confirm"].ToString());
            if (confirmResult == 0)
                this.bConfrimed = false;
            else
                this.bConfrimed = true;

            
            
            // These columns are required: a missing column or non-numeric text throws.
            this.di = int.Parse(row["di"].ToString());
            this.sr = short.Parse(row["sr"].ToString());
            this.ei = short.Parse(row["ei"].ToString());
            this.eo = short.Parse(row["eo"].ToString());
            this.sa = short.Parse(row["sa"].ToString());
            this.sb = short.Parse(row["sb"].ToString());
            this.sc = short.Parse(row["sc"].ToString());
            this.sd = short.Parse(row["sd"].ToString());
            if (row.Table.Columns.Contains("LockA"))
                this.LockA = short.Parse(row["LockA"].ToString()); 
            if (row.Table.Columns.Contains("LockB"))
                this.LockB = short.Parse(row["LockB"].ToString()); 
            if (row.Table.Columns.Contains("LockC"))
                this.LockC = short.Parse(row["LockC"].ToString()); 
            if (row.Table.Columns.Contains("LockD"))
                this.LockD = short.Parse(row["LockD"].ToString()); 
            if (row.Table.Columns.Contains("LockS"))
                this.LockS = short.Parse(row["LockS"].ToString());
            // fromSource is read only when the column exists and holds non-blank text; otherwise
            // it keeps 0.
            if (row.Table.Columns.Contains("fromSource") && row["fromSource"] != null && !String.IsNullOrWhiteSpace(row["fromSource"].ToString()))//清分等；
            {
                this.fromSource = int.Parse(row["fromSource"].ToString());
            }
        }

        /// <summary>
        /// Access devices get an AccessControllerStatus built from the door codes and the event.
        /// Any other device gets a CabinControllerStatus built from sr, ei, eo and its device type.
        /// Call this after fillData so the codes are not still -1.
        /// </summary>
        public void addStatus(Device.Device dev)
        {
            if (dev is AccessDevice)
            {
                status = new AccessControllerStatus(dev as AccessDevice);
                (status as AccessControllerStatus).reporterGetStatus(sa, sb, sc, sd, sr, ei, sysaniaEvent);
            }
            else
            {
                status = new CabinControllerStatus();
                (status as CabinControllerStatus).initStatus(sr, ei, eo,dev.deviceType);
            }

        }
        #endregion

        String tablename//imagetables
        {
            get
            {
                // "H" followed by today's year as four digits, then the month and day as two
                // digits each: eight digits in all.
                return string.Format("H{0}{1}{2}", DateTime.Today.Year.ToString().PadLeft(4, '0'), DateTime.Today.Month.ToString().PadLeft(2, '0'), DateTime.Today.Day.ToString().PadLeft(2, '0'));
            }
        }
        /// <summary>
        /// Waits 15 s on a background task, then sets haveimages=1 on the row whose vi equals sid.
        /// The table name comes from the date when the update runs, and any failure is swallowed.
        /// </summary>
        public void haveImages()//eventid
        {
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(15000);
                try
                {
                    SQLManagement.SendWithNoReceipt(String.Format("update {0} set haveimages=1 where vi={1}", tablename, sid), 30000);
                }
                catch { }
            });
        }

    }
}
