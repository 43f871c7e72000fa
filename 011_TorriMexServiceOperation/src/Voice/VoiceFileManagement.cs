/*
 * Lists voice clips and queues writing a clip to cabin controllers through the cabin_request
 * table. A start call sets the request type ri, the clip id in parm1 and ack to 255 on matching
 * rows whose ack is below 200. The check methods read di and ack back as "di:ack" strings so
 * progress can be followed. The all-device and region calls limit targets to online devices whose
 * did falls in a range chosen by the request type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.ServiceOperation.Voice
{
    public class VoiceFileManagement
    {
        /// <summary>
        /// Boundary between the two did ranges built by getDIDCondition.
        /// </summary>
        private const long NEWIDFlag = 0x00FF000000000000;
        public void getVoiceFileList(IList<object> fileList)
        {
            DataTable table = SQLManagement.SendWithReceipt(String.Format("select si,stype,sname from snd  order by  si asc  "),30000);
            fileList.Clear();
            foreach (System.Data.DataRow row in table.Rows)
            {
                VoiceFile file = new VoiceFile();
                file.fillData(row);
                fileList.Add(file);
            }
        }
        public void getVoiceFileList(IList<VoiceFile> fileList, byte type)
        {
            // A type of 0 makes 0=0 true, so every clip is listed; otherwise only rows of that
            // stype are listed.
            DataTable table = SQLManagement.SendWithReceipt(String.Format("select si,stype,sname from snd where (0={0} or stype={0}) order by  si asc  ", type), 30000);
            fileList.Clear();
            foreach (System.Data.DataRow row in table.Rows)
            {
                VoiceFile file = new VoiceFile();
                file.fillData(row);
                fileList.Add(file);
            }
        }

        public bool startBuring(int devSid, CabinRequestType ri, byte si)
        {
            // Only rows with ack below 200 are changed, so a request already set to 255 is not
            // overwritten.
            return SQLManagement.SendWithNoReceipt(String.Format("update cabin_request set ri={1},parm1={2},ack=255 where di={0} and  ack<200", devSid, (Byte)ri, si), 30000);
        }
        /// <summary>
        /// UploadVoice targets did 1 to NEWIDFlag and other requests target NEWIDFlag to
        /// long.MaxValue. BETWEEN is inclusive, so a did equal to NEWIDFlag matches both.
        /// </summary>
        private String getDIDCondition(CabinRequestType type)
        {
            if (type == CabinRequestType.UploadVoice)
                return String.Format("did between 1 and {0}", NEWIDFlag);
            else
                return String.Format("did between {0} and {1}", NEWIDFlag, long.MaxValue);
        }
        public bool startBuringAll(int devSid, CabinRequestType ri, byte si)
        {
            return SQLManagement.SendWithNoReceipt(String.Format("update cabin_request set ri={0},parm1={1} , ack=255   where  di in (select device.di  from device join cabin_request on device.di=cabin_request.di where onl>0 and {2})and ack<200", (Byte)ri, si, getDIDCondition(ri)), 30000);
        }
        public bool startBuringByRegion(int ai, CabinRequestType ri, byte si)
        {
            return SQLManagement.SendWithNoReceipt(String.Format("update cabin_request set parm1={2},ri={1} , ack=255 where  di in (select device.di  from device join cabin_request on device.di=cabin_request.di where onl>0 and ai={0} and {3}) and ack<200", ai, (Byte)ri,si,getDIDCondition(ri)), 30000);
        }
        private String getBurnStatus(DataRow row)
        {
            // For example, di 12 with ack 255 gives "12:255". A row with either value empty gives
            // an empty string, which callers still receive as a list entry.
            if (!String.IsNullOrEmpty(row["di"].ToString()) && !String.IsNullOrEmpty(row["ack"].ToString()))
                return String.Concat(row["di"].ToString(), ":", int.Parse(row["ack"].ToString()));
            else
                return String.Empty;
        }
        /// <summary>
        /// Lists every request row of the devices in area ai, whatever their online state or ack.
        /// </summary>
        public void checkRegionBurnStatus(int ai, IList<String> burnStatus)
        {
            burnStatus.Clear();
            DataTable table = SQLManagement.SendWithReceipt(String.Format("select di,ack  from cabin_request where  di in (select device.di  from device join cabin_request on device.di=cabin_request.di where ai={0}) ", ai), 30000);
            foreach (System.Data.DataRow row in table.Rows)
            {
                burnStatus.Add(getBurnStatus(row));
            }
        }
        public void checkControllerBurnStatus(int di, IList<String> burnStatus)
        {
            burnStatus.Clear();
            DataTable table = SQLManagement.SendWithReceipt(String.Format("select di,ack  from cabin_request where  di ={0}", di), 30000);
            foreach (System.Data.DataRow row in table.Rows)
            {
                burnStatus.Add(getBurnStatus(row));
            }
        }
        /// <summary>
        /// Reads every cabin_request row, not limited to an area.
        /// </summary>
        public void checkAllBurnStatus(int ai, IList<String> burnStatus)
        {
            burnStatus.Clear();
            DataTable table = SQLManagement.SendWithReceipt("select di,ack  from cabin_request", 30000);
            foreach (System.Data.DataRow row in table.Rows)
            {
                burnStatus.Add(getBurnStatus(row));
            }
        }

        
    }
}
