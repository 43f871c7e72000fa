/*
 * Keeps one process-wide session with an intercom server through the native SDK and tracks each
 * intercom terminal in cameraMapping, keyed by the name the server reports. initSDK must run
 * first: it registers doCall as the SDK callback and logs in, and every public method goes through
 * checkIP, which fails until a session handle above zero exists. The server's XML callbacks fill
 * the map, update online status and supply the monitor and talk task ids that closeCamera,
 * answerCall and CloseTalk later pass back to the SDK. Incoming calls are reported through
 * reportIpCamera on a thread-pool thread, and door-open key events are checked against the time
 * and type recorded by simulateCall.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;

namespace TorriMex.ServiceOperation.Camera
{
    /// <summary>
    /// IP对讲中心
    /// </summary>
    public class IPCameraCenter
    {
        #region 单例模式
        /// <summary>
        /// Created once when the class is first used; the constructor is private, so all callers
        /// share one session and one terminal map.
        /// </summary>
        public static readonly IPCameraCenter Instance = new IPCameraCenter();

        private IPCameraCenter()
        {
             // The map must exist before any callback arrives, since doCall and checkIP use it
             // directly.
             cameraMapping = new Dictionary<string, CameraInfo>();
        }
        #endregion

        /// <summary>
        /// 初始化SDK
        /// </summary>
        /// <returns></returns>
        public bool initSDK()
        {
            // The delegate is created once and kept in a field so it stays reachable while native
            // code may still call it; a second initSDK reuses the same delegate.
            if (callBack == null)
                callBack = new SDK_CAllBack(doCall);

            //SDK初始化
            SDK.win_sta_pre_init("", callBack, 0);
          // The result is only the login outcome, because the pre-init call returns nothing to
          // check.
          return  initServer();
        }

       public bool  initServer()
        {
            //连接服务器
            try
            {
                // Server address, port and credentials come from AppConfig; the port is cast to
                // ushort, so a configured value above 65535 wraps.
                sessionClient = SDK.win_sta_init(AppConfig.Instance.serverIP, (ushort)AppConfig.Instance.serverPort,
                                                          AppConfig.Instance.userName, AppConfig.Instance.password);
            }
            catch (Exception ex)
            {
                // On an exception sessionClient keeps its earlier value (0 before any successful
                // login), and that value decides the return below.
                Logger.Exception("IP对讲初始化失败", ex);
            }
            // A handle above zero counts as connected; checkIP relies on the same test.
            return sessionClient > 0; 
        }
       

        /// <summary>
        /// 回调方法 
        /// </summary>
        /// <param name="sess_client"></param>
        /// <param name="userData"></param>
        /// <param name="type"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="value2"></param>
        private void doCall(Int32 sess_client, Int32 userData, string type, string key, string value, string value2)
        {
            // Network audio speed events are ignored before the debug log, so only the other event
            // types are logged and handled.
            if ("net_speed_aud".Equals(type))
                return;
            Logger.Debug(
                string.Format("sess_client:{0},userData:{1},type:{2},key:{3},value:{4},value2:{5}", sess_client, userData, type, key, value, value2));

            // Every branch parses XML and reads attributes directly; a malformed document, a
            // missing attribute or a non-numeric status throws, and the catch below logs it
            // instead of letting it reach the native caller.
            try
            {
                switch (type)
                {
                    // Status update for one terminal: the root's name attribute is the map key,
                    // and unknown names are ignored because checkIP returns null for them.
                    case usr_status://用户状态
                        {
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                XmlDocument xdoc = new XmlDocument();
                                xdoc.LoadXml(value);
                                string ip = xdoc.SelectSingleNode("root").Attributes["name"].Value;
                                int status = int.Parse(xdoc.SelectSingleNode("root").Attributes["status"].Value);
                                CameraInfo info = checkIP(ip);
                                if (info != null)
                                {
                                    info.status = status;
                                }

                            }
                        }
                        break;
                    // Login result listing users: only usr entries whose tp attribute is "2" enter
                    // the map.
                    case usr_login_ret://用户登录状态
                        {
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                XmlDocument xdoc = new XmlDocument();
                                xdoc.LoadXml(value);
                                // Without a usrs node the callback returns at once; nothing
                                // follows the switch, so this acts like a break.
                                if (xdoc.SelectSingleNode("root").SelectSingleNode("usrs") == null)
                                    return;
                                XmlNodeList list =
                                    xdoc.SelectSingleNode("root")
                                        .SelectSingleNode("usrs")
                                        .SelectNodes("usr");
                                foreach (XmlNode node in list)
                                {
                                    if ("2".Equals(node.Attributes["tp"].Value))
                                    {
                                        string name = node.Attributes["name"].Value;
                                        // A new name gets its name, id and status stored; a name
                                        // already present only has its status refreshed, so its id
                                        // stays the one from the first login message.
                                        if (!cameraMapping.ContainsKey(name))
                                        {
                                            CameraInfo info = new CameraInfo();
                                            info.name = name;
                                            info.id = node.Attributes["id"].Value;
                                            info.status = int.Parse(node.Attributes["status"].Value);
                                            cameraMapping.Add(name, info);

                                        }
                                        else
                                        {
                                            cameraMapping[name].status = int.Parse(node.Attributes["status"].Value);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    // Incoming call from a terminal: the task guid is stored as tk_tskId for
                    // answerCall, but only when the terminal is known and not already open;
                    // otherwise the request is dropped without a report.
                    case usr_call_req:
                        {
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                XmlDocument xdoc = new XmlDocument();
                                xdoc.LoadXml(value);
                                string callName = xdoc.SelectSingleNode("root").Attributes["caller_name"].Value;
                                string tsk_guid = xdoc.SelectSingleNode("root").Attributes["tsk_guid"].Value;
                                CameraInfo info = checkIP(callName);
                                if (info != null && !info.isOpen)
                                {
                                    info.tk_tskId = tsk_guid;

                                    CameraReport report=new CameraReport();
                                    report.ip = callName;
                                    report.open = true;
                                    if (reportIpCamera != null)
                                    {
                                        // The report runs on a thread-pool thread, so the SDK
                                        // callback returns without waiting for the handler.
                                        ThreadPool.QueueUserWorkItem(s => { reportIpCamera(report); });
                                    }
                                }
                            }
                            break;
                        }
                    // The cancel applies only when the stored tk_tskId equals the cancelled task
                    // guid; it is then replaced by the marker "cancel" that answerCall refuses.
                    case usr_call_req_cancel://取消请求
                        {
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                XmlDocument xdoc = new XmlDocument();
                                xdoc.LoadXml(value);
                                string callName = xdoc.SelectSingleNode("root").Attributes["caller_name"].Value;
                                string tsk_guid = xdoc.SelectSingleNode("root").Attributes["tsk_guid"].Value;
                                CameraInfo info = checkIP(callName);
                                if (info != null && !string.IsNullOrWhiteSpace(info.tk_tskId) && info.tk_tskId.Equals(tsk_guid))
                                {
                                    info.tk_tskId = "cancel";
                                }
                            }
                            break;
                        }
                    // Monitor task started: callee_guid is matched against the terminal id, not
                    // its name, and the task guid is kept for closeCamera.
                    case monitor_tsk_status://监视Id设置
                        {
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                XmlDocument xdoc = new XmlDocument();
                                xdoc.LoadXml(value);
                                string callId = xdoc.SelectSingleNode("root").Attributes["callee_guid"].Value;
                                string tsk_guid = xdoc.SelectSingleNode("root").Attributes["tsk_guid"].Value;
                                if (!setMonitoTaskId(callId, tsk_guid))
                                {
                                    Logger.Error(string.Format("设置监控任务Id失败:{0}", value));
                                }
                            }

                            break;
                        }
                    // Talk task started: the same id lookup as the monitor case, storing the guid
                    // as tk_tskId for CloseTalk and answerCall.
                    case tk_tsk_status://对讲Id设置
                        {
                            Logger.Debug(
               string.Format("sess_client:{0},userData:{1},type:{2},key:{3},value:{4},value2:{5}", sess_client, userData, type, key, value, value2));
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                XmlDocument xdoc = new XmlDocument();
                                xdoc.LoadXml(value);
                                string callId = xdoc.SelectSingleNode("root").Attributes["callee_guid"].Value;
                                string tsk_guid = xdoc.SelectSingleNode("root").Attributes["tsk_guid"].Value;
                                if (!setTkTaskId(callId, tsk_guid))
                                {
                                    Logger.Error(string.Format("设置对讲任务Id失败:{0}", value));
                                }
                            }

                            break;
                        }
                    // Key event from a terminal: the door opens if the IPCamera's openDoorType is
                    // 0, or if a CenterVerify simulateCall was recorded less than
                    // requestHoldSeconds ago. Example: simulateCall at 10:00:00 with
                    // requestHoldSeconds 30 and an event at 10:00:20 gives 20 < 30 and opens; an
                    // event at 10:00:40 does not.
                    case notify_usr_ctrl://终端模拟按键
                        {
                            if (!string.IsNullOrWhiteSpace(value))
                            {
                                XmlDocument xdoc = new XmlDocument();
                                xdoc.LoadXml(value);
                                string callId = xdoc.SelectSingleNode("root").Attributes["callee_guid"].Value;
                                if (!string.IsNullOrWhiteSpace(callId))
                                {
                                    CameraInfo cameraInfo = getCaermaById(callId);
                                    if (cameraInfo != null)
                                    {
                                        // The terminal's name is what CameraManagement's IP lookup
                                        // receives.
                                        IPCamera camera = CameraManagement.Instance.getIpCameraByIP(cameraInfo.name);
                                        if (camera != null)
                                        {
                                            if (camera.openDoorType == 0 ||
                                                (new TimeSpan(DateTime.Now.Ticks - cameraInfo.requestSimlateTime.Ticks).TotalSeconds
                                                  < camera.requestHoldSeconds && cameraInfo.cameraType == OpenCameraType.CenterVerify))
                                            {
                                                camera.sendOpenDoor();
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// 根据Id获取摄像头
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        private CameraInfo getCaermaById(string guid)
        {
            // Linear scan over all terminals; the first whose id equals guid is returned, and null
            // when none match.
            foreach (CameraInfo info in cameraMapping.Values)
            {
                if (info.id.Equals(guid))
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取最后错误信息
        /// </summary>
        public string lastErrorMsg
        {
            // Holds the reason for the latest failure from checkIP or from the open, talk and
            // answer methods; checkIP clears it on every call.
            get { return _msg; }
        }


        /// <summary>
        /// 检查IP是否合法
        /// </summary>
        /// <param name="ip">IP地址</param>
        /// <returns></returns>
        private CameraInfo checkIP(string ip)
        {
            // Cleared first so a successful lookup leaves no stale message.
            _msg = string.Empty;
            if (string.IsNullOrWhiteSpace(ip))
            {
                _msg = "IP地址不可为空";
                return null;
            }

            // Checked before the map, so with no session every lookup fails with the connection
            // message, even for known names.
            if (sessionClient <= 0)
            {
                _msg = "与服务器连接失败";
                return null;
            }
            // The key is the name from the login callback, so the ip argument must match that name
            // exactly, case included.
            if (!cameraMapping.ContainsKey(ip))
            {
                _msg = "未找到对应的对讲终端";
                return null;
            }
            return cameraMapping[ip];
        }

        /// <summary>
        /// 获取IPCamera By Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private CameraInfo getInfoById(string id)
        {
            // Same scan as getCaermaById, except that null entries are skipped.
            foreach (CameraInfo it in cameraMapping.Values)
            {
                if (it != null && it.id.Equals(id))
                    return it;
            }
            return null;
        }

        /// <summary>
        /// 设置监控任务Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="taskId"></param>
        /// <returns></returns>
        private bool setMonitoTaskId(string id, string taskId)
        {
            // Empty ids are rejected before the lookup; the callback logs the false result.
            if (string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(taskId))
                return false;
            CameraInfo info = getInfoById(id);
            if (info != null)
            {
                info.monitor_tskId = taskId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置对讲任务Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="taskId"></param>
        /// <returns></returns>
        private bool setTkTaskId(string id, string taskId)
        {
            if (string.IsNullOrWhiteSpace(id) || string.IsNullOrWhiteSpace(taskId))
                return false;
            CameraInfo info = getInfoById(id);
            if (info != null)
            {
                // Logs the new task guid next to the one it replaces.
                Logger.Debug("设置Task："+taskId+"======"+info.tk_tskId);
                info.tk_tskId = taskId;
                return true;
            }
            return false;
        }


        /// <summary>
        /// 打开摄像头
        /// </summary>
        /// <param name="ip">IP地址</param>
        /// <param name="handler">控件句柄</param>
        public bool openCamera(string ip, IntPtr handler)
        {
            CameraInfo info = checkIP(ip);
            if (info != null)
            {
                // Status 0 is treated as offline; any other value lets the request go on.
                if (info.status == 0)
                {
                    _msg = "对讲终端不在线";
                    return false;
                }
                // A result of 0 is success; the monitor task id arrives later through the
                // monitor_tsk_status callback, not from this call.
                int result = SDK.win_sta_start_monitor(sessionClient, info.id, 0, 0, 1, 1, handler);
                if (result == 0)
                {
                    info.isOpen = true;
                }
                // While isOpen is true, usr_call_req does not store a new talk task for this
                // terminal.
                return result == 0;
            }

            return false;
        }

        /// <summary>
        /// 关闭视频播放器
        /// </summary>
        /// <param name="ip">终端IP地址</param>
        /// <returns></returns>
        public bool closeCamera(string ip)
        {
            CameraInfo info = checkIP(ip);
            if (info != null)
            {
                // Stops the task id recorded by the monitor callback; if that callback never came,
                // the stored value is passed as it is.
                int result= SDK.win_sta_stop_task(sessionClient, info.monitor_tskId);
                Logger.Debug("结束监视：" + info.monitor_tskId);
                // Cleared whether or not the stop succeeded, while isOpen stays true on failure.
                info.monitor_tskId = string.Empty;
                if (result == 0)
                    info.isOpen = false;
                return result == 0;
            }
            return false;
        }

        /// <summary>
        /// 打开对讲
        /// </summary>
        /// <param name="ip">终端IP</param>
        /// <param name="handler">界面控件句柄</param>
        /// <returns></returns>
        public bool OPenTalk(string ip, IntPtr handler)
        {
            CameraInfo info = checkIP(ip);
            if (info != null)
            {
                if (info.status == 0)
                {
                    _msg = "对讲终端不在线";
                    return false;
                }
                Logger.Debug("开始对讲");
                // Outgoing call request; as with openCamera, the talk task id arrives later
                // through tk_tsk_status.
                int result = SDK.win_sta_usr_call_req(sessionClient, info.id, 0, 0, 3, 1,
                       handler);
                if (result == 0)
                {
                    info.isOpen = true;
                }
                return result == 0;
            }
            return false;
        }

        /// <summary>
        /// 接听请求
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="handler">C控件句柄</param>
        /// <returns></returns>
        public bool answerCall(string ip, IntPtr handler)
        {
            CameraInfo info = checkIP(ip);
            if (info != null)
            {
                Logger.Debug("开始Answer");
                if (info.status == 0)
                {
                    _msg = "对讲终端不在线";
                    return false;
                }
                // Rejects a call that usr_call_req_cancel has marked.
                if ("cancel".Equals(info.tk_tskId))
                {
                    _msg = "呼叫已取消或者正在呼叫其它用户！";
                    return false;
                }
                // Answers the task stored by usr_call_req or tk_tsk_status.
                int result = SDK.win_sta_usr_call_req_ret(sessionClient, info.tk_tskId, 2, handler);
                if (result == 0)
                {
                    info.isOpen = true;
                }
                return result == 0;
            }
            return false;
        }

        /// <summary>
        /// 结束对讲
        /// </summary>
        /// <param name="ip">对讲摄像头IP</param>
        /// <returns></returns>
        public bool CloseTalk(string ip)
        {
            CameraInfo info = checkIP(ip);
            if (info != null)
            {
                int result = SDK.win_sta_stop_task(sessionClient, info.tk_tskId);
                Logger.Debug("结束Task：" + info.tk_tskId);
                // Cleared regardless of the stop result, so a second CloseTalk passes an empty
                // task id.
                info.tk_tskId = string.Empty;
                if (result == 0)
                {
                    info.isOpen = false;
                }
                return result == 0;
            }
            return false;
        }

       /// <summary>
       /// 触发终端请求事件
       /// </summary>
       /// <param name="ip">终端Ip地址</param>
        public void simulateCall(string ip, OpenCameraType type)
        {
            CameraInfo info = checkIP(ip);
            if (info != null)
            {
                // On success the time and type recorded here let a later notify_usr_ctrl event
                // open the door within the camera's hold window; on failure nothing is recorded
                // and no error message is set.
                int result=SDK.win_simulate_event_key(sessionClient, info.id);
                if (result == 0)
                {
                    info.requestSimlateTime=DateTime.Now;
                    info.cameraType = type;
                }
            }
        }

        /// <summary>
        /// 退出SDK
        /// </summary>
        public void exitSdk()
        {
            // The session is finished only if login produced a handle; the global cleanup runs
            // either way, and sessionClient keeps its value.
            if (sessionClient > 0)
            {
                SDK.win_sta_fini(sessionClient);
            }
            SDK.win_sta_aft_fini();
        }

        /// <summary>
        /// IP摄像头报警委托
        /// </summary>
        public ReportIPCameraCallBack reportIpCamera { get; set; }

        /// <summary>
        /// Read through lastErrorMsg.
        /// </summary>
        private string _msg;
        //声明回调函数
        private SDK_CAllBack callBack;
        //客户端Id
        private Int32 sessionClient;

        /// <summary>
        /// Written by the SDK callback and read by the public methods.
        /// </summary>
        private Dictionary<string, CameraInfo> cameraMapping;

        //    回调事件命名
        //用户状态
        const string usr_status = "usr_status";
        //用户登录状态
        const string usr_login_ret = "usr_login_ret";
        //用户请求命名
        const string usr_call_req = "usr_call_req";
        //用户请求取消
        const string usr_call_req_cancel = "usr_call_req_cancel";
        //监控任务状态
        const string monitor_tsk_status = "monitor_tsk_status";
        //音视频对讲通知
        const string tk_tsk_status = "tk_tsk_status";
        //完成操作
        const string finished = "finished";
        //终端控制通知
        const string notify_usr_ctrl = "notify_usr_ctrl";
    }
}
