/*
 * Sends SQL and control commands to the server through NetWorkPlus and waits for matching replies.
 * A public Send method builds a SysaNiaCommandData, fills its XML body with a new request number
 * and passes it to sendMsg3Times, which lets one request through at a time. Types that expect a
 * reply are queued, and their sender blocks on a shared AutoResetEvent until sendSignal, fed with
 * incoming replies through SQLManagement, removes the queue head, stores the reply's desData and
 * signals, or until TimeOut runs out. SQLManagement is a static front with a 30-second default
 * timeout.
 */
using System;
using DalsaVo;
using System.Data;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Security;
namespace TorriMex.Basic
{
    /// <summary>
    /// One outbound request and, once answered, its result; resultData is written by sendSignal on
    /// the receiving side and read by the waiting sender.
    /// </summary>
    public class SysaNiaCommandData
    {
        
        public SysaNiaCommandData(SysaniaMessageType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Milliseconds, as sendMsg passes it to WaitOne; 30000 is 30 seconds.
        /// </summary>
        private int _timeout = 30000;

        public int TimeOut
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public SysaniaMessageType type { get; set; }
        /// <summary>
        /// True for LoginRequest, SQLWithNoReceipt, SQLWithReceipt and NonSqlControlCmd; sendMsg
        /// queues only these and waits for their answer.
        /// </summary>
        public bool bRequestQueue
        {
            get
            {
                switch (type)
                {
                    case SysaniaMessageType.LoginRequest:
                    case SysaniaMessageType.SQLWithNoReceipt:
                    case SysaniaMessageType.SQLWithReceipt:
                    case SysaniaMessageType.NonSqlControlCmd:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Set by fillNonSQLCommandData; sendSignal compares it with the reply's requestID.
        /// </summary>
        public int requestID { get; set; }
        /// <summary>
        /// Raw SQL or command text; logged in place of cmdData for LoginRequest, so login log lines
        /// carry the SQL and not the XML with the parameter values.
        /// </summary>
        public string cmdSource { get; set; }
        public string cmdData { get; set; }
        public object resultData { get; set; }
    }
    public class SQLFireBird
    {
        /// <summary>
        /// lockQueue guards sqlQueue and the vi counter; lockID lets only one sendMsg run at a
        /// time.
        /// </summary>
        readonly object lockQueue = new object();
        readonly object lockID = new object();
        public static readonly SQLFireBird Instance = new SQLFireBird();
        /// <summary>
        /// Requests awaiting a reply, in send order; each incoming reply is matched against the
        /// head.
        /// </summary>
        Queue<SysaNiaCommandData> sqlQueue;
        AutoResetEvent _signalQueue;
        /// <summary>
        /// Bumped under lockQueue, so the first command gets 1 and no two share a number; past
        /// int.MaxValue it wraps to int.MinValue in the default unchecked context.
        /// </summary>
        int vi = 0; 
        private SQLFireBird()
        {
            sqlQueue = new Queue<SysaNiaCommandData>();
            _signalQueue = new AutoResetEvent(false);
        }

        public bool ReConnect(string username, string password)
        {
            return false;
        }

        /// <summary>
        /// Returns the integer the reply carried, or 0 when sending fails, no result arrives, the
        /// wait times out (that SysaniaException is caught here) or the result is not a boxed int.
        /// </summary>
        public int requestLogin(string username, string password)
        {
            SysaNiaCommandData data = new SysaNiaCommandData(SysaniaMessageType.LoginRequest);
            var dic = new Dictionary<string, string>();
            dic.Add("unm", username);
            dic.Add("psw", password);
            // Produces, one element per line, <Command>, <RequestType>请求登录</RequestType>,
            // <RequestID>n</RequestID>, <Sql>select ...</Sql>, <unm>…</unm>, <psw>…</psw>,
            // </Command>; the names after the colons in the SQL equal the dictionary keys.
            fillCommandData(data, "select * from usr where unm=:unm and psw=:psw", "请求登录", dic);

            try
            {
                if (sendMsg3Times(data))
                {//请求发送成功
                    if (data.resultData == null)
                        return 0;
                    else return (int)data.resultData;
                }
            }
            catch (Exception e)
            {
                Logger.Exception("登录出错", e);
            }
            return 0;//登录失败
        }

        /// <summary>
        /// Same envelope as fillCommandData but with ProtocolType in place of Sql, and it copies
        /// the number into data.requestID for sendSignal to compare.
        /// </summary>
        private void fillNonSQLCommandData(SysaNiaCommandData data, string cmdText, string requestType, string protocolType, Dictionary<string, string> parms=null)
        {
            data.cmdSource = cmdText;
            StringBuilder sb = new StringBuilder();
            lock (lockQueue)
            {
                vi++;
                sb.AppendLine("<Command>");
                sb.AppendLine(string.Format("<RequestType>{0}</RequestType>", requestType));
                sb.AppendLine(string.Format("<RequestID>{0}</RequestID>", vi));
                sb.AppendLine(string.Format("<ProtocolType>{0}</ProtocolType>", protocolType));
                if (parms != null)
                {
                    foreach (var kv in parms)
                    {
                        // Each key becomes an element name as given and only the value is escaped:
                        // a<b&c is written as a&lt;b&amp;c.
                        sb.AppendLine(string.Format("<{0}>{1}</{0}>", kv.Key, SecurityElement.Escape(kv.Value)));
                    }
                }
                sb.AppendLine("</Command>");
                data.requestID = vi;
                data.cmdData = sb.ToString();
            }
        }

        /// <summary>
        /// Unlike the non-SQL variant, this never sets data.requestID, so it stays 0 while the XML
        /// carries vi. The reply matches it all the same: SysaNiaMessageData reads RequestID only
        /// from non-SQL replies, so a login or SQL reply also has 0 and is matched by type and order.
        /// </summary>
        private void fillCommandData(SysaNiaCommandData data,  string cmdText,string requestType, Dictionary<string, string> parms = null)
        {
            data.cmdSource = cmdText;
            StringBuilder sb = new StringBuilder();
            lock (lockQueue)
            {
                vi++;
                sb.AppendLine("<Command>");
                sb.AppendLine(string.Format("<RequestType>{0}</RequestType>", requestType));
                sb.AppendLine(string.Format("<RequestID>{0}</RequestID>", vi));
                sb.AppendLine(string.Format("<Sql>{0}</Sql>", cmdText));
                if(parms!=null)
                {
                    foreach(var kv in parms)
                    {
                        sb.AppendLine(string.Format("<{0}>{1}</{0}>", kv.Key, SecurityElement.Escape(kv.Value)));
                    }
                }
                sb.AppendLine("</Command>");
                data.cmdData = sb.ToString();
            }
        }

        /// <summary>
        /// Returns the boolean the reply carried, or false when sending fails or no result arrives.
        /// A timeout is not caught here, so its SysaniaException reaches the caller, and a result
        /// that is not a bool makes the cast throw InvalidCastException.
        /// </summary>
        public bool SendWithNoReceipt(string cmdText, Dictionary<string, string> parms,int timeout)
        {
            SysaNiaCommandData data = new SysaNiaCommandData(SysaniaMessageType.SQLWithNoReceipt);
            data.TimeOut = timeout;
            fillCommandData(data, cmdText, "请求操作", parms);
            if (sendMsg3Times(data))
            {//请求发送成功
                if (data.resultData == null)
                    return false;
                else return (bool)data.resultData;
            }
            return false;
        }

        /// <summary>
        /// Result goes through ToString and bool.Parse, so a bool or a string such as "True" or
        /// "false" both work, while any other text throws FormatException.
        /// </summary>
        public bool SendNoSqlWithNoReceipt(string cmdText, Dictionary<string, string> parms,string requestType,string protocolType, int timeout)
        {
            SysaNiaCommandData data = new SysaNiaCommandData(SysaniaMessageType.NonSqlControlCmd);
            data.TimeOut = timeout;
            fillNonSQLCommandData(data, cmdText, requestType, protocolType, parms);
            if (sendMsg3Times(data))
            {//请求发送成功
                if (data.resultData == null)
                    return false;
                else return bool.Parse(data.resultData.ToString());
            }
            return false;
        }

        public bool SendWithNoReceipt(string cmdText, int timeout)
        {
            return SendWithNoReceipt(cmdText,null,timeout);
        }

        /// <summary>
        /// Returns an empty DataTable when sending fails or no result arrives, so by the return
        /// alone failure looks like zero rows. Timeouts throw SysaniaException, and a result of
        /// another type throws InvalidCastException.
        /// </summary>
        public DataTable SendWithReceipt(string cmdText,Dictionary<string,string> parms, int timeout)
        {
            SysaNiaCommandData data = new SysaNiaCommandData(SysaniaMessageType.SQLWithReceipt);
            fillCommandData(data, cmdText, "请求查询", parms);
            data.TimeOut = timeout;
            if (sendMsg3Times(data))
            {//请求发送成功
                DataTable dt = (DataTable)data.resultData;
                if (dt != null)
                    return dt;
                else
                    return new DataTable() ;
            }
            return new DataTable();
        }

        public DataTable SendWithReceipt(string cmdText,int timeout)
        {
            return SendWithReceipt(cmdText,null,timeout);
        }


        public bool sendSignal(SysaNiaMessageData data)
        {
            // Called once per incoming reply with an empty queue doing nothing. On a type or
            // requestID mismatch the head is still dropped without a signal, so its sender waits
            // out its TimeOut and throws; a null reply also drops the head but signals, and the
            // sender then finds resultData null and returns false.
            bool rt = false;
            SysaNiaCommandData command = null;
            lock (lockQueue)
            {
                if (sqlQueue.Count > 0)
                {
                    command = sqlQueue.Dequeue();
                }
            }
            if (command != null)
            {
                if (data != null)
                {
                    if (command.requestID == data.requestID && data.type == command.type)
                    {
                        command.resultData = data.desData;
                        // One AutoResetEvent is shared by all requests; as sendMsg3Times sends one
                        // request at a time, the Set wakes this command's sender.
                        _signalQueue.Set();
                    }
                    else
                    {
                        Logger.Info("未知ID请求数据:" + Environment.NewLine + (command.type == SysaniaMessageType.LoginRequest ? command.cmdSource : command.cmdData));
                        Logger.Info("未知ID应答数据:" + Environment.NewLine + data.srcData);
                    }
                }
                else
                    _signalQueue.Set();
            }
            return rt;
        }

        private bool sendMsg3Times(SysaNiaCommandData data)
        {
            var rt = false;
            // times starts at 1, so the body runs once; a SysaniaException from a timeout leaves
            // the loop and the method at once.
            int times = 1;
            while (times-- > 0)
            {
                // One request in flight at a time: replies are matched to the queue head by type
                // and order, and all waiters share one wait handle.
                lock (lockID)
                    rt = sendMsg(data);
                if (rt)
                    break;
            }
            return rt;
        }

        private bool sendMsg(SysaNiaCommandData data)
        {
            var rt = false;
            // Enqueued before sending, so a reply arriving during the send already finds its
            // command at the head. A failed send removes the head again, which under lockID is
            // this command.
            if (data.bRequestQueue)
            {
                lock (lockQueue)
                {
                    sqlQueue.Enqueue(data);
                }
                rt = NetWorkPlus.Instance.sendMsg(data);//发送数据
                if (!rt)
                {
                    lock (lockQueue)
                    {
                        if (sqlQueue.Count > 0)
                        {
                            sqlQueue.Dequeue();
                        }
                    }
                    return rt;
                }
                // On timeout the head, taken to be this command, is removed before throwing, so
                // the next request does not have a stale entry ahead of it.
                if (!_signalQueue.WaitOne(data.TimeOut))//超时时间内未收到消息,判定为超时
                {
                    Logger.Error("网络数据超时数据:" + Environment.NewLine + (data.type == SysaniaMessageType.LoginRequest ? data.cmdSource : data.cmdData));
                    lock (lockQueue)
                    {
                        if (sqlQueue.Count > 0)
                        {
                            sqlQueue.Dequeue();
                        }
                    }
                    throw new SysaniaException("网络数据超时,与服务器断开");
                }
            }
            else
            {
                rt = NetWorkPlus.Instance.sendMsg(data);
                if (!rt)
                    return rt;
            }
            // True only when resultData is non-null; for types outside the queue this method
            // neither sets resultData nor waits.
            if (data.resultData == null)
                rt = false;
            return rt;
        }
    }

    /// <summary>
    /// Static entry point forwarding to SQLFireBird.Instance, with 30000 ms as the default timeout.
    /// </summary>
    public static class SQLManagement
    {
        private static SQLFireBird operation { get { return SQLFireBird.Instance; } }
        private const int TimeOut = 30000;
        public static DataTable SendWithReceipt(string cmdText, int timeout = TimeOut)
        {
            return operation.SendWithReceipt(cmdText, timeout);
        }

        public static DataTable SendWithReceipt(string cmdText, Dictionary<string, string> parms, int timeout = TimeOut)
        {
            return operation.SendWithReceipt(cmdText, parms, timeout);
        }

        public static bool SendWithNoReceipt(string cmdText, int timeout = TimeOut)
        {
            return operation.SendWithNoReceipt(cmdText, timeout);
        }

        public static bool SendNoSqlWithNoReceipt(string cmdText, Dictionary<string, string> parms, string requestType, string protocolType, int timeout = TimeOut)
        {
            return operation.SendNoSqlWithNoReceipt(cmdText, parms, requestType, protocolType, timeout);
        }

        public static bool SendWithNoReceipt(string cmdText, Dictionary<string, string> parms, int timeout = TimeOut)
        {
            return operation.SendWithNoReceipt(cmdText, parms, timeout);
        }

        /// <summary>
        /// 获得收到的网络数据,返回数据是否发送成功
        /// </summary>
        /// <returns></returns>
        public static bool sendSignal(SysaNiaMessageData data)
        {
            return operation.sendSignal(data);
        }

        public static int requestLogin(string username, string password)
        {
            return operation.requestLogin(username, password);
        }

        public static bool ReConnect(string username, string password)
        {
            return operation.ReConnect(username, password);
        }
    }
}
