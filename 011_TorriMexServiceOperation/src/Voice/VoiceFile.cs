/*
 * Represents one stored voice clip row in table snd: the id si, a name, a cabin data type and, for
 * uploads, the raw bytes. fillData reads si, sname and stype. uploadVoice and addVoice send the
 * bytes uuencoded as the bound parameter BIN_DATA, together with the name and type. checkName
 * validates the name before either is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TorriMex.Basic;
using DalsaVo;
using DalsaVo.Text;

namespace TorriMex.ServiceOperation.Voice
{
    public class VoiceFile : DalsaVo.IFillData
    {
        public VoiceFile()
        {
            // New objects show the prompt text as their name until one is set.
            this.VoiceName = DefaultFileName;
        }
        public byte sid { get; set; }
        public bool IsDefault
        {
            get
            {
                // Ids 0 to 3 count as default clips.
                if (sid < 4)
                    return true;
                else
                    return false;
            }
        }
        public String IsDefaultString
        {
            get
            {
                if(IsDefault)
                {
                    return "是";
                }
                return "否";
            }
        }
        public CabinDataType Type { get; set; }
        public String TypeString
        {
            get
            {
                return EnumToString.GetName(Type);
            }
        }
        public bool AddNew { get; set; }
        public String DefaultFileName
        {
            get
            {
                return String.Format("请输入文件名");
            }
        }

        public String VoiceName { get; set; }

        public Byte[] fileData { get; set; }


        public void fillData(System.Data.DataRow row)
        {
            this.sid = byte.Parse(row["si"].ToString());
            this.VoiceName = row["sname"].ToString();
            this.Type = (CabinDataType)byte.Parse(row["stype"].ToString());
        }

        /// <summary>
        /// Doubles each single quote so that a name such as it's stays one SQL string literal; null
        /// becomes empty.
        /// </summary>
        private static String sqlText(String value)
        {
            return (value ?? String.Empty).Replace("'", "''");
        }

        public bool uploadVoice()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("BIN_DATA", EncodeAndDecode.uuencode(fileData));
            
            // The row is chosen by sid, and its clip data, name and type are all rewritten.
            return SQLManagement.SendWithNoReceipt(String.Format("update snd set sd=:BIN_DATA,sname='{1}',stype={2} where si={0}", sid, sqlText(VoiceName),(int)Type), data,30000);
        }

        public bool delete()
        {
            return SQLManagement.SendWithNoReceipt(String.Format("delete from snd where si={0}", sid),30000);
        }

        public bool addVoice()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("BIN_DATA", EncodeAndDecode.uuencode(fileData));
            // No si value is given in the insert.
            return SQLManagement.SendWithNoReceipt(String.Format("insert into snd(sd,sname,stype) values (:BIN_DATA,'{0}',{1}) ", sqlText(VoiceName), (int)Type), data, 30000);
        }
        /// <summary>
        /// Returns null when the name is acceptable, or else the first error text: the name is
        /// empty, fails the letter rule, or is over 30 bytes in Encoding.Default. For example, 16
        /// characters of two bytes each make 32 bytes.
        /// </summary>
        public String checkName()
        {
            String Error = null;
            if (String.IsNullOrEmpty(VoiceName))
                Error = "不能为空";
            else
            {
                
                if(!RegexPlus.checkRegularLetters(VoiceName))
                {
                    Error = CommonHandler.RegularLettersError;
                    return Error;
                }
                if (Encoding.Default.GetByteCount(this.VoiceName) > 30)
                    Error = "长度过长,长度应该小于30";
                
            }
            return Error;
        }
    }
}
