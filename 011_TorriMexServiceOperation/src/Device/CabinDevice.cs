/*
 * Represents a cabin controller, which marks itself with the cabin device type when constructed
 * and holds byte-sized timing settings. To find its latest status it queries its own device table
 * and passes the single resulting row to the shared event builder.
 */
namespace TorriMex.ServiceOperation.Device
{
    public class CabinDevice:Device
    {
        public CabinDevice()
        {
            deviceType = DeviceType.CabinController;
        }


        /// <summary>
        /// 开始工作时
        /// </summary>
        public byte nightStartTime { get;  set; }
        /// <summary>
        /// 结束工作时
        /// </summary>
        public byte nightStopTime { get; set; }
        /// <summary>
        ///特殊开启门时长
        /// </summary>
        public byte specialUnlockTime { get; set; }
        /// <summary>
        /// 开门时长
        /// </summary>
        public byte unlockTime { get; set; }
        /// <summary>
        /// 按下不放开检测时长
        /// </summary>
        public byte onHoldTime { get; set; }

        public override void fillData(System.Data.DataRow row)
        {
            base.fillData(row);
           
        }
        public override TorriMex.ServiceOperation.Event.Event getLastStatusEvent()
        {
            // The query returns at most one row: the newest row by VI among this device's rows
            // whose EI is not negative. The constant columns give fixed values for event fields
            // that the table itself does not hold.
            var dr = Basic.SQLManagement.SendWithReceipt(string.Format("select first 1 VI, DI, ETM, ET, ER, SA, SB, SC, SD, SR, EI, EO, EC, EP,'false' as reportCamera,-1 as cameraTunnel, 1 as terminate,'false' as updConfrim, 1 as confirm,'' as ed,'' as ee,2 as ek from {0} where ei>-1 and di={1} order by vi desc", tablename, sid));

            // A failed query, or one that finds no row, yields null rather than an event.
            if (dr != null && dr.Rows.Count == 1)
            {
                return (new TorriMex.ServiceOperation.Event.EventManagement()).getEventFromRow(dr.Rows[0]);
            }
            return null;
        }
    }
}
