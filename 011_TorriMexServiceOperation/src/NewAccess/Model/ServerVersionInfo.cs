/*
 * Reads one server information row into string properties: program and database versions,
 * registration fields, the UDP and TCP ports, and the code fields.
 */
using DalsaVo;
using System;
using System.Data;
using System.Linq;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class ServerVersionInfo : IFillData<ServerVersionInfo>
    {
        public string version { get; set; }
        public string dbVersion { get; set; }
        public string authorization { get; set; }
        public string registerCode { get; set; }
        public string registerDate { get; set; }
        /// <summary>
        /// The ports stay strings exactly as read; no number parsing happens here.
        /// </summary>
        public string udpPort { get; set; }
        public string tcpPort { get; set; }
        public string iautot { get; set; }
        public string code { get; set; }
        public string codeVersion { get; set; }
        public void fillData(DataRow row)
        {
            version = row.stringValue("VERSION");
            dbVersion = row.stringValue("DBVERSION");
            authorization = row.stringValue("AUTHORIZATION");
            registerCode = row.stringValue("REGISTERCODE");
            registerDate = row.stringValue("REGISTERDATE");
            udpPort = row.stringValue("UDPPORT");
            tcpPort = row.stringValue("TCPPORT");
            iautot = row.stringValue("IAUTOT");
            code = row.stringValue("CODE");
            // CODEVERSION is read only when the table has that column, so a row without it still
            // loads and codeVersion keeps its prior value, which is null for a new object.
            if (row.Table.Columns.Contains("CODEVERSION"))
            {
                codeVersion = row.stringValue("CODEVERSION");
            }
        }
    }
}
