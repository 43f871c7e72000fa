/*
 * Wraps one XML text message received from the server and decodes it as soon as it is constructed.
 * The constructor stores the raw text and calls parseData, which checks for both Message tags and
 * reads RequestType into type. It then picks a parser by type, which fills desData and, for some
 * types, additionalMsg, the IDs and the device fields. Values are taken either by regex lookups or
 * by loading the whole text into a DataSet. When the chosen parser sets bNeedReturnData, the
 * finished object is handed to SQLManagement.sendSignal before the constructor returns.
 */
using System;
using System.IO;
using System.Xml;
using System.Data;
using DalsaVo;
using DalsaVo.Text;

namespace TorriMex.Basic
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public class SysaNiaMessageData
    {
        #region 私有字段
        private const string recordName = "Record";
        private const string subRegion = "subRegion";
        /// <summary>
        /// Several parsers fill this with int.TryParse, so a missing or non-numeric value leaves it
        /// 0, because TryParse sets its out argument to zero on failure.
        /// </summary>
        public int popupEventModelType = 0;
        #endregion

        #region 公共属性
        /// <summary>
        /// 报警楼层设备树
        /// </summary>
        public string _source;

        /// <summary>
        /// 楼宇业务类型
        /// </summary>
        public int businessType { get; set; } = -1;

        /// <summary>
        /// 是否需要返回数据
        /// </summary>
        public bool bNeedReturnData { get; set; }

        /// <summary>
        /// 消息ID
        /// </summary>
        public int requestID { get; set; }

        /// <summary>
        /// 待解析的数据
        /// </summary>
        public string srcData { get; set; }

        /// <summary>
        /// 消息类型
        /// </summary>
        public SysaniaMessageType type { get; set; }

        /// <summary>
        /// 消息来源，这个都是AlandServer过来的，都是原来数据库表名
        /// </summary>
        public string source
        {
            // Each read reruns the regex over srcData, overwrites _source, and logs an error when
            // no source value is found.
            get
            {
                _source = this.getRegexData("source");
                return _source;
            }
        }

        /// <summary>
        /// 解析后的数据
        /// </summary>
        public object desData { get; set; }

        /// <summary>
        /// 系统返回信息数据
        /// </summary>
        public object additionalMsg { get; set; }

        /// <summary>
        /// 消息的唯一ID值，用于解析报警图片
        /// </summary>
        public string msgUniqueID { get; set; }

        /// <summary>
        /// 消息的唯一IDx
        /// </summary>
        public string tunnelIndex { get; set; }

        /// <summary>
        /// 消息的唯一IDx
        /// </summary>
        public string tunnelID { get; set; }

        /// <summary>
        /// 设备di 用于同步设备回路状态
        /// </summary>
        public string devDi { get; set; }

        /// <summary>
        /// 设备sid 用于同步设备回路状态
        /// </summary>
        public string devSid { get; set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data">从AlandServer接受到的数据</param>
        public SysaNiaMessageData(string data)
        {
            // srcData must be set before parseData runs, because every parser reads it. type and
            // bNeedReturnData are set here so that a message failing validation keeps Default and
            // false.
            this.srcData = data;
            //这个一定要给
            this.type = SysaniaMessageType.Default;
            //并不是所有消息都需要返回数据
            this.bNeedReturnData = false;
            //开始解析数据
            parseData();
        }

        private void recordErrorData(string data)
        {
            Logger.Error(data + Environment.NewLine + this.srcData);
        }

        private bool validationData()
        {
            // A message is accepted only when it is non-empty and contains both the opening and
            // the closing Message tag; their order and position are not checked.
            var ret = true;
            if (string.IsNullOrEmpty(this.srcData))
            {
                this.recordErrorData("接收到的数据为空");
                ret = false;
            }
            else if (!this.srcData.Contains("<Message>") || !srcData.Contains("</Message>"))
            {
                this.recordErrorData("接收到的数据不完整");
                ret = false;
            }
            return ret;
        }


        public string getRegexData(string desStr)
        {
            // An empty lookup key throws. A null or empty result is only logged and returned as it
            // is, so callers must handle it.
            if (string.IsNullOrEmpty(desStr)) throw new SysaniaException("正则查询缺少条件");
            var ret = RegexPlus.getRegexData(desStr, this.srcData);
            if (string.IsNullOrEmpty(ret))
                Logger.Error("正则查询数据为空，查询:" + desStr);
            return ret;
        }

        private bool parseMessageType()
        {
            bool bResult = true;
            //解析消息类型
            string strType = this.getRegexData("RequestType");
            try
            {
                // type is assigned before businessType is read. If the businessType text is not an
                // integer, the catch returns false with type already set, and parseData still
                // stops before dispatching.
                this.type = (SysaniaMessageType)EnumToString.GetValue(typeof(SysaniaMessageType), strType);
                string strBusinessType = this.getRegexData("businessType");
                if (!string.IsNullOrWhiteSpace(strBusinessType))
                {
                    this.businessType = int.Parse(strBusinessType);
                    // Example: businessType text "0" parses to 0 and is replaced by -1, "3" stays
                    // 3, and a blank value leaves the initial -1.
                    if (this.businessType == 0)
                    {
                        this.businessType = -1; /*如果为0，则也是未初始化的默认值*/
                    }
                }
                
            }
            catch (Exception ec)
            {
                Logger.Error("解析消息类型失败:" + Environment.NewLine + this.srcData);
                bResult = false;
            }

            return bResult;
        }
        #endregion

        #region 解析数据

        private void parseData()
        {
            //验证基本数据
            if (!this.validationData())
                return;
            //确定消息类型
            if (!this.parseMessageType())
                return;

            // Each case fills desData in its own way. Only the login, both SQL and
            // NonSqlControlCmd parsers set bNeedReturnData, which decides the signal below.
            switch (this.type)
            {
                case SysaniaMessageType.LoginRequest:
                    this.parseLoginResult();
                    break;
                case SysaniaMessageType.RefreshEvent:
                    parseEventListData();
                    break;
                case SysaniaMessageType.RefreshRegionTree:
                    this.parseRegionTree();
                    break;
                case SysaniaMessageType.SQLWithNoReceipt:
                    this.parseSQLWithNoReceipt();
                    break;
                case SysaniaMessageType.SQLWithReceipt:
                    this.parseSQLWithReceipt();
                    break;
                case SysaniaMessageType.ConfrimEvent:
                    this.parseIntResult();
                    break;
                case SysaniaMessageType.MilaNixEvent:
                    this.parseEventListData();
                    break;
                case SysaniaMessageType.MilaNixStatus:
                    this.desData = this.parseDataTable();
                    break;
                case SysaniaMessageType.DeleteDevice:
                    this.parseIntResult();
                    break;
                case SysaniaMessageType.ServerMessage:
                    //服务器公告信息，暂时什么都不做
                    break;
                case SysaniaMessageType.CenterConfirm:
                    this.parseEventListData();
                    break;
                case SysaniaMessageType.PopupEvent:
                    parsePopupMsg();
                    break;
                case SysaniaMessageType.NonSqlControlCmd:
                    parseNonSqlMsg();
                    break;
                case SysaniaMessageType.SysaniaServerMsg:
                    parseSysaniaServerMsg();
                    break;
                // These six types share one parser that reads Msg, additionalMsg, msgUniqueID and
                // popupEventModelType, and it leaves bNeedReturnData false.
                case SysaniaMessageType.ProgressbarMsg:
                case SysaniaMessageType.ReturnDeviceVersion:
                case SysaniaMessageType.SandPlatformCmdWindows:
                case SysaniaMessageType.Device3GPopEvent:
                case SysaniaMessageType.pushMessage:
                case SysaniaMessageType.SysaNiaSelfDefineData:
                    parserProgressbarMsg();
                    break;
                case SysaniaMessageType.CollectEventTotalCount:
                case SysaniaMessageType.CollectEventInfo:
                    this.parseEventListData();
                    break;
                case SysaniaMessageType.refreshAccessDoor:
                    this.parseBoolResult();
                    break;
                default:
                    Logger.Error("收到无效数据:" + this.srcData);
                    break;
            }


            // The hand-off happens only after the chosen parser has run, so whatever receives the
            // object sees the parsed fields.
            if (this.bNeedReturnData)
                SQLManagement.sendSignal(this);
        }

        private void parserProgressbarMsg()
        {
            //记录内容
            desData = getRegexData("Msg");
            //记录可能的附加信息
            additionalMsg = getRegexData("additionalMsg");
            msgUniqueID = getRegexData("msgUniqueID");
            int.TryParse(getRegexData("popupEventModelType"), out this.popupEventModelType);
        }
        private void parseBuringVoice()
        {
            desData = parseDataTable();
        }

        private void parseIntResult()
        {
            var result = this.getRegexData("Result");
            try
            {
                // When Result is missing or not an integer, the exception is logged and desData
                // stays null.
                desData = int.Parse(result);
            }
            catch (Exception ex)
            {
                Logger.Exception("无法获取Int值：" + result, ex);
            }
        }

        private void parseBoolResult()
        {
            if (this.parseSqlExecution())
                desData = true;
            else
                desData = false;
        }

        private void parseLoginResult()
        {
            var result = this.getRegexData("Result");
            try
            {
                this.desData = int.Parse(result);
                // This is set only after a successful parse, so a login reply whose Result is not
                // an integer is not passed on.
                this.bNeedReturnData = true;
            }
            catch (Exception ex)
            {
                Logger.Exception("无法获取Int值：" + result, ex);
            }
        }

        private void parsePopupMsg()
        {
            //记录内容
            desData = getRegexData("Msg");
            //记录可能的附加信息
            additionalMsg = getRegexData("additionalMsg");
            msgUniqueID = getRegexData("msgUniqueID");
            tunnelID = getRegexData("tunnelID");
            int.TryParse(getRegexData("popupEventModelType"),out this.popupEventModelType);
            bNeedReturnData = false;
        }

        private void parseNonSqlMsg()
        {
            desData = getRegexData("Result");
            additionalMsg = getRegexData("Source");
            // int.Parse throws here if RequestID is missing or not numeric. Nothing in the parse
            // chain catches it, so the constructor itself throws.
            requestID = int.Parse(getRegexData("RequestID"));
            bNeedReturnData = true;
        }

        private void parseSysaniaServerMsg()
        {
            //记录内容
            desData = getRegexData("Msg");
            //记录可能的附加信息
            additionalMsg = getRegexData("additionalMsg");
            msgUniqueID = getRegexData("msgUniqueID");
            int.TryParse(getRegexData("popupEventModelType"), out this.popupEventModelType);
            bNeedReturnData = false;
            devDi = getRegexData("devDi");
            devSid = getRegexData("devSid");
            tunnelID = getRegexData("tunnelID");
            tunnelIndex = getRegexData("tunnelIndex");
        }

        /// <summary>
        /// 解析ALAND回路状态传来的参数
        /// </summary>
        /// <returns></returns>
        public bool veriSysaniaServerMsgParams()
        {
            // All four device fields must be non-blank and popupEventModelType must be
            // non-negative. Within this class only parseSysaniaServerMsg fills these fields, so
            // for other message types this returns false.
            if (string.IsNullOrWhiteSpace(devDi) || string.IsNullOrWhiteSpace(tunnelID)|| string.IsNullOrWhiteSpace(tunnelIndex) ||  string.IsNullOrWhiteSpace(devSid)||
                this.popupEventModelType<0)
            {
                Logger.Info("设备同步状态时 设备信息是空的");
                return false;
            }
            return true;
        }
        private void parseRegionTree()
        {
            desData = parseDataSet();
        }

        /// <summary>
        /// 报警记录，心程记录
        /// </summary>
        private void parseEventListData()
        {
            desData = parseDataTable();
        }

        /// <summary>
        /// 没有回执的SQL，由于操作成功不用选择，都是update,insert，delete语句
        /// </summary>
        private void parseSQLWithNoReceipt()
        {
            if (this.parseSqlExecution())
                desData = true;
            else
                desData = false;
            this.bNeedReturnData = true;
        }

        /// <summary>
        /// 有回执的SQL，没有回执的SQL，先更新状态，如果有专家视频，还需要进行发送视频命令
        /// </summary>
        private void parseSQLWithReceipt()
        {
            this.bNeedReturnData = true;
            this.desData = this.parseDataTable();
        }

        private bool parseSqlExecution()
        {
            var result = this.getRegexData("Result");
            // bool.Parse accepts only true or false text, ignoring case and surrounding spaces.
            // Anything else throws, and nothing on the way out of the constructor catches it.
            if (!bool.Parse(result))
            {
                Logger.Error(this.srcData + "执行失败:" + Environment.NewLine + result);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first table whose name equals the trimmed tableName, which defaults to
        /// Record. When none matches, or the XML failed to load, it returns a new empty DataTable
        /// rather than null.
        /// </summary>
        private DataTable parseDataTable(string tableName = "Record")
        {
            var ds = parseDataSet();
            var retTable = new DataTable();
            foreach (DataTable table in ds.Tables)
            {
                if (table.TableName == tableName.Trim())
                {
                    retTable = table;
                    break;
                }
            }

            return retTable;
        }

        private DataSet parseDataSet()
        {
            StringReader strStreamR = null;
            XmlReader xmlReader = null;
            //创建DataSet，用于存储系统中找到的记录
            DataSet recordDataSet = new DataSet();

            try
            {
                strStreamR = new StringReader(this.srcData);
                // DTD processing is ignored and no resolver is set, so the reader does not fetch
                // external entities while loading the message.
                xmlReader = new XmlTextReader(strStreamR) { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                // ReadXml infers tables from the element structure, so each repeated element name,
                // such as Record, becomes a table of that name.
                recordDataSet.ReadXml(xmlReader);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the DataSet is still returned, either empty
                // or holding whatever was read before the failure.
                Logger.Exception("解析DATATABLE失败:" + this.srcData, ex);
            }
            finally
            {
                if (strStreamR != null)
                    strStreamR.Close();
                if (xmlReader != null)
                    xmlReader.Close();
            }

            return recordDataSet;
        }

        #endregion
    }
}
