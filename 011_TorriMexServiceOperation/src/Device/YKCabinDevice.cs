/*
 * Represents a cabin controller that is always listed and carries light-box, top-light and fan
 * settings as byte properties. It also turns logged commands into text. getCmdInfo describes
 * remote commands by their Operation and OperationType, and parameter commands through
 * parseParameterCmd. Other command types give an empty string.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Cmd;
using System;
using System.Linq;
using System.Text;

namespace TorriMex.ServiceOperation.Device
{
    public class YKCabinDevice : CabinDevice
    {

        public YKCabinDevice()
        {
            deviceType = DeviceType.YKCabinController;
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
                return "研客";
            }
        }
        #region 研客
        /// <summary>
        /// 灯箱开启时间
        /// </summary>
        public Byte lightStart { get; set; }
        /// <summary>
        /// 灯箱结束时间
        /// </summary>
        public Byte lightEnd { get; set; }
        /// <summary>
        /// 顶灯开启时间
        /// </summary>
        public Byte topLightStart { get; set; }
        /// <summary>
        /// 顶灯关闭时间
        /// </summary>
        public Byte topLightEnd { get; set; }
        /// <summary>
        /// 风扇开启温度
        /// </summary>
        public Byte temperature { get; set; }

        #endregion

        public override void fillData(System.Data.DataRow row)
        {
            // Adds nothing to base loading, so the light and fan properties are not filled from
            // the row.
            base.fillData(row);
        }
        #region 设备操作记录
        #region data

        /// <summary>
        /// 解析参数设置
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        String parseParameterCmd(CmdInfo info)
        {
            // Reads parm1 to parm4 as whole hours and parm5 as degrees, one newline-terminated
            // line each. For example, parm1 = 18 ends the first line with "18:00".
            StringBuilder sb = new StringBuilder();
            sb.Append("灯箱开启时间：" + info.parm1 + ":00\n");
            sb.Append("灯箱关闭时间：" + info.parm2 + ":00\n");
            sb.Append("顶灯开启时间：" + info.parm3 + ":00\n");
            sb.Append("顶灯关闭时间：" + info.parm4 + ":00\n");
            sb.Append("风扇开启温度：" + info.parm5 + "度\n");
            return sb.ToString();
        }
        #endregion
        /// <summary>
        /// 获取命令信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public String getCmdInfo(CmdInfo info)
        {
            switch (info.cmdType)
            {
                case CmdType.RemoteCmd:
                    // Same decoding as the HY device: parm1 as Operation, parm2 as OperationType.
                    return String.Format("远程{0}{1}", EnumToString.GetName((Operation)info.parm1), EnumToString.GetName((OperationType)info.parm2));
                case CmdType.ParameterCmd:
                    return parseParameterCmd(info);
            }
            return string.Empty;
        }
        #endregion
    }
}
