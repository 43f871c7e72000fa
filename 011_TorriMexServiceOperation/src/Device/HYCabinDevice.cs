/*
 * Represents a cabin controller that is always shown in the device list and creates its own did
 * from the device type and the current time. On insert it stores devNo in the "other" column,
 * which base fillData reads back into devNo and added() searches. Unlock and Close requests become
 * door Open and Close commands whose two parameters getCmdInfo turns back into text.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Cmd;
using System;
using System.Linq;

namespace TorriMex.ServiceOperation.Device
{
    public class HYCabinDevice : CabinDevice
    {
        public HYCabinDevice()
        {
            deviceType = DeviceType.HYCabinController;
            // offLineTime starts one day before construction.
            offLineTime = DateTime.Now.AddDays(-1);
        }
        public override bool showInListWatch
        {
            get
            {
                return true;
            }
        }
        public override string brand
        {
            get
            {
                return "浩云";
            }
        }

        public override void fillData(System.Data.DataRow row)
        {
            base.fillData(row);

        }



        private long _DEVid;
        public long getDeviceDid()
        {
            // The did is created once and cached, so later calls return the same value. The type
            // byte is written in hex with the time appended as yyMMddHHmmssff, and the whole
            // string is read as hex, so the time's decimal digits count as hex digits.
            if (_DEVid == 0)
            {
                String s = ((byte)deviceType).ToString("X");
                s += DateTime.Now.ToString("yyMMddHHmmssff");
                _DEVid = Convert.ToInt64(s, 16);
            }
            return _DEVid;
        }

        /// <summary>
        /// 增加加钞机
        /// </summary>
        /// <returns></returns>
        public override bool AddDevice()
        {
            // Unlike the base AddDevice, this inserts the generated did and writes devNo to other
            // instead of port.
            bool flag = SQLManagement.SendWithNoReceipt(string.Format("insert into device(did,dt,dnm,ai,ip,other) values({0},{1},'{2}',{3},'{4}','{5}')", getDeviceDid(), (byte)deviceType, escapeSql(deviceName), reginID, escapeSql(ipAddress), escapeSql(devNo)), 30000);
            return flag;
        }

        /// <summary>
        /// 向服务器发送远程控制命令
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool sendRemoteCommand(RemoteControlType type)
        {
            // Other control types send nothing and return false.
            if (type == RemoteControlType.Unlock)
            {
                return sendRemote(Operation.Open, OperationType.Door);
            }
            else if (type == RemoteControlType.Close)
            {
                return sendRemote(Operation.Close, OperationType.Door);
            }
            return false;
        }
        /// <summary>
        /// 发送远程控制命令
        /// </summary>
        /// <param name="type"></param>
        /// <param name="opertion"></param>
        /// <returns></returns>
        public bool sendRemote(Operation type, OperationType opertion)
        {
            CmdInfo info = new CmdInfo();
            info.device = this;
            info.cmdType = CmdType.RemoteCmd;
            info.parm1 = (byte)type;
            // parm1 carries the Operation and parm2 the OperationType; getCmdInfo decodes them in
            // that order.
            info.parm2 = (byte)opertion;
            return info.excuteCmd();
        }

        /// <summary>
        /// 检测此加钞机是否已被添加
        /// </summary>
        /// <returns></returns>
        public bool added()
        {
            // Matches on the other column, where AddDevice stored devNo.
            String sql = string.Format("select * from device where other='{0}' ", escapeSql(devNo));
            var data = SQLManagement.SendWithReceipt(sql, 30000);
            if (data != null && data.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        #region 设备操作记录
        /// <summary>
        /// 获取命令信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public String getCmdInfo(CmdInfo info)
        {
            // Only RemoteCmd entries are described; other command types give an empty string.
            if (info.cmdType == CmdType.RemoteCmd)
            {
                return String.Format("远程{0}{1}", EnumToString.GetName((Operation)info.parm1), EnumToString.GetName((OperationType)info.parm2));
            }
            return string.Empty;
        }
        #endregion
    }
}
