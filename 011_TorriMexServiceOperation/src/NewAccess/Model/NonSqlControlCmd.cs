using System.Collections.Generic;
using TorriMex.Basic;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    /// <summary>
    /// 非SQL控制命令：由服务器直接发给设备。
    /// </summary>
    public class NonSqlControlCmd
    {
        public NonSqlControlCmd()
        {
        }

        public NonSqlControlCmd(CmdType cmdType)
        {
            this.cmdType = cmdType;
        }

        public CmdType cmdType { get; set; }

        /// <summary>
        /// Passes the text, parameters, request type and protocol type straight to
        /// SQLManagement.SendNoSqlWithNoReceipt and returns its success flag; cmdType is not read
        /// here.
        /// </summary>
        public bool excuteCmd(string cmdText, Dictionary<string, string> parms, string requestType, string protocolType)
        {
            return SQLManagement.SendNoSqlWithNoReceipt(cmdText, parms, requestType, protocolType);
        }
    }
}
