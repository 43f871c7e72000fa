/*
 * Fills an exception record from a database row. Exception fields are read through the row helper
 * methods, and then the inherited event time, device id and device name are derived from the same
 * row.
 */
using System;
using System.Data;
using DalsaVo;

namespace TorriMex.ServiceOperation.Report
{
    public class ExceptionRecordInfo : ReportInfo, IFillData
    {
        #region Property

        public int exId { get; set; }

        public ulong exDevSid { get; set; }

        public int exTunnelId { get; set; }

        public int exTunnelIndex { get; set; }

        public string exInfo { get; set; }

        public int exStatus { get; set; }

        public string exStandby { get; set; }

        #endregion

        #region IFillData接口

        public void fillData(DataRow row)
        {
            exId = row.intValue(@"EX_ID");
            exDevSid = row.ulongValue(@"EX_DEV_SID");
            exTunnelId = row.intValue(@"EX_TUNNEL_ID");
            exTunnelIndex = row.intValue(@"EX_TUNNEL_INDEX");
            exInfo = row.stringValue(@"EX_INFO");
            exStatus = row.intValue(@"EX_STATUS");

            // A malformed EX_EMT is only logged at debug level and leaves eventTime unchanged, so
            // the rest of the row still loads.
            try
            {
                
                if (!string.IsNullOrWhiteSpace(row["EX_EMT"].ToString()))
                {
                    long emt = long.Parse(row["EX_EMT"].ToString());
                    // Zero or negative times are skipped. A positive value is passed on as an
                    // uppercase hex string, so 255 becomes "FF".
                    if(emt > 0)
                        eventTime = CommonHandler.longToDateTime(emt.ToString(@"X")).ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("异常记录时间转换异常:"+ex.Message);
            }
            // A zero SID leaves deviceId unset; otherwise the value is formatted as hex, so 26
            // gives "0X1A".
            if (exDevSid != 0)
                deviceId = @"0X" + exDevSid.ToString(@"X");
            exStandby = row.stringValue(@"EX_STANDBY");
            deviceName = row.stringValue(@"DNM");
        }

        #endregion
    }
}
