/*
 * Models one remote command for an access controller. fillData reads a logged command from a
 * TUNNEL_CMD row, and excuteCmd queues a new one by inserting a row. The display strings are
 * derived on each read from the enum fields, and from tunnelIndex through cmdParser, which maps
 * door slot numbers to labels.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Cmd;
using System;
using System.Data;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class NewAccessCmd : IFillData
    {
        /// <summary>
        /// 锁id
        /// </summary>
        public int tunnelId { get; set; }

        public int di { get; set; }

        /// <summary>
        /// 命令类型
        /// </summary>
        public CmdType cmdType { get; set; }

        public string cmdTypeStr
        {
            get
            {
                return (EnumToString.GetName((cmdType)));
            }
        }

        public string cmdEnumStr
        {
            get
            {
                return (EnumToString.GetName((cmdEnum)));
            }
        }

        /// <summary>
        /// 命令发送者
        /// </summary>
        public string sender { get; set; }

        public AckType ack { get; set; }

        public string ackStr
        {
            get
            {
                return (EnumToString.GetName(ack));
            }

        }

        public string cmdDetail
        {
            get
            {
                // Depends only on tunnelIndex, not on the command type.
                return parseCmdDetail();
            }
        }

        public DateTime cmdTime { get; set; }

        public int tunnelIndex { get; set; } = 0;
        /// <summary>
        /// These defaults stay in place when fillData finds the matching column empty.
        /// </summary>
        public NewAccessCmdType cmdEnum { get; set; } = NewAccessCmdType.None;

        private string parseCmdDetail()
        {
            string commdDetail = cmdParser(tunnelIndex);

            return commdDetail;
        }

        public void fillData(DataRow row)
        {
            cmdType = (CmdType)int.Parse(row["CMD_TYPE"].ToString());
            sender = row["unm"].ToString();
            // int.Parse throws for a non-numeric value.
            tunnelId = int.Parse(row["TUNNEL_ID"].ToString());

            // ACK, CMD_ENUM and TUNNEL_INDEX are optional, and an empty value keeps the field's
            // previous value.
            if (!string.IsNullOrEmpty(row["ACK"].ToString()))
                ack = (AckType)byte.Parse(row["ACK"].ToString());

            if (!string.IsNullOrEmpty(row["CMD_ENUM"].ToString()))
                cmdEnum = (NewAccessCmdType)byte.Parse(row["CMD_ENUM"].ToString());

            if (!string.IsNullOrEmpty(row["TUNNEL_INDEX"].ToString()))
                tunnelIndex = int.Parse(row["TUNNEL_INDEX"].ToString());
            try
            {
                // The stored long is formatted as hex text before conversion. A missing or
                // non-numeric value, or a failed conversion, yields DateTime.MinValue.
                cmdTime = CommonHandler.longToDateTime(long.Parse(row["etm"].ToString()).ToString("X"));
            }
            catch
            {
                cmdTime = DateTime.MinValue;
            }

        }


        /// <summary>
        /// 执行命令
        /// </summary>
        /// <returns></returns>
        public bool excuteCmd()
        {
            string userName = EnvironmentInfo.username;
            // A non-blank special remote user name overrides the logged-in user for this one
            // command.
            if (!string.IsNullOrWhiteSpace(EnvironmentInfo.sepcialRemoteUsername))
            {
                userName = EnvironmentInfo.sepcialRemoteUsername;
            }
            // The ack column is always written as 255, and single quotes in the user name are
            // doubled. The command time is the local clock at the moment of insert.
            bool b = SQLManagement.SendWithNoReceipt(string.Format("insert into TUNNEL_CMD(TUNNEL_ID,etm,CMD_TYPE,ack,UNM,DI,CMD_ENUM,TUNNEL_INDEX) " +
  " values({0},{1},{2},{3},'{4}',{5},{6},{7})", tunnelId, CommonHandler.DateTimeTolong(DateTime.Now), (int)cmdType, 255, (userName ?? "").Replace("'", "''"), di, (int)cmdEnum, tunnelIndex));
            //继续恢复默认的user 用户名
            EnvironmentInfo.sepcialRemoteUsername = "";
            // By this point the override has been cleared whatever the insert returned, so the
            // next command falls back to the logged-in user.
            return b;
        }

        public string cmdParser(int tunnelIndex)
        {
            var indexInfo = "未定义";

            // Slots 2 to 9 map to door and direction labels. Any other value, including the
            // default 0, gives "未定义".
            switch (tunnelIndex)
            {
                case 2:
                    indexInfo = "A门进方向";
                    break;
                case 3:
                    indexInfo = "A门出方向";
                    break;
                case 4:
                    indexInfo = "B门进方向";
                    break;
                case 5:
                    indexInfo = "B门出方向";
                    break;
                case 6:
                    indexInfo = "C门";
                    break;
                case 7:
                    indexInfo = "D门";
                    break;
                case 8:
                    indexInfo = "加钞间进方向";
                    break;
                case 9:
                    indexInfo = "加钞间出方向";
                    break;
                default:
                    break;
            }

            return indexInfo;
        }
    }
}
