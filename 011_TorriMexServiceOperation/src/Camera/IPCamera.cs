/*
 * An intercom IP camera built on CameraBase that forwards preview, talk and call operations to the
 * shared IPCameraCenter instance, identifying the device by its IP. The talk and isPlaying flags
 * stop repeated starts from reopening a session and limit stops to sessions that are open.
 * startRealPlay stores the window handle that answerCall and startTalk later pass on, and
 * startTalk closes the preview before opening audio. Door-opening type and hold seconds are
 * persisted in the unm and psw columns of the cameras table and read back by fillData.
 */
using System;
using DalsaVo;
using System.Data;
using System.Threading;
using DalsaVo.Text;
using System.Drawing.Imaging;
using TorriMex.Basic;

namespace TorriMex.ServiceOperation.Camera
{
    public class IPCamera : CameraBase
    {
        #region 成员变量
        /// <summary>
        /// Static, so one flag covers all instances; exitSdk asks the center to exit only while it
        /// is true, then clears it.
        /// </summary>
        private static bool m_bInitSDK = false;  // SDK初始化成功标志

        private bool talk;  //是否处于对讲状态中

        private bool isPlaying = false; //摄像机是否打开标识

        /// <summary>
        /// Window handle saved by startRealPlay and reused by answerCall and startTalk; until
        /// startRealPlay runs it is IntPtr.Zero.
        /// </summary>
        IntPtr handle = IntPtr.Zero;
        #endregion

        #region dvr命令
        public IPCamera(TorriMex.ServiceOperation.Device.Device dev)
            : base(dev)
        {
            this._canTalk = true;
        }
        /// <summary>
        /// ip摄像头，没有ip字段，使用IP字段代表对讲ip
        /// </summary>
        public override bool hasIp
        {
            get { return false; }
        }
        /// <summary>
        /// 对讲摄像头二线，无能力集调用
        /// </summary>
        public override bool supportCap
        {
            get { return false; }
        }

        /// <summary>
        /// 摄像机品牌
        /// </summary>
        public override CameraBrand Brand
        {
            get { return CameraBrand.IPCamera; }
        }
        /// <summary>
        /// 开门类型
        /// </summary>
        public int openDoorType { set; get; }
        /// <summary>
        /// 对应类型名称
        /// </summary>
        public string openDoorTypeName
        {
            // Only 1 maps to remote opening; every other value, including the default 0, reads as
            // opening from both ends.
            get { return openDoorType == 1 ? "远程开门" : "两端开门"; }
        }
        /// <summary>
        /// 点击退出时调用
        /// </summary>
        public Action<IPCamera> exitAction { set; get; }
        #endregion

        #region 功能函数

        /// <summary>
        /// 检测配置
        /// </summary>
        public override string checkSetting(Device.Device device)
        {
            // The controller and device tunnel pair is checked first, then the intercom IP, and
            // the first conflict's message is returned; an empty string means neither is taken.
            if (CameraManagement.Instance.getCameraByDiAndDevTunnel(this.currentDev, this.DeviceTunnel) != null) return "该控制器通道已经使用";
            else if (CameraManagement.Instance.getIpCameraByIP(this.IP) != null) return "该对讲IP已经使用";
            else return string.Empty;
        }

        /// <summary>
        /// 请求开锁时间
        /// </summary>
        public int requestHoldSeconds { set; get; }

        public override string hasError()
        {
            // Rules run in order and the first failure's message is returned: blank IP, malformed
            // IP, remark over 100 characters, then remark characters. A 101-character remark
            // therefore reports the length error before the character check runs.
            if (string.IsNullOrWhiteSpace(this.IP))
            {
                return "IP为空";
            }
            if (!RegexPlus.checkIP(this.IP))
            {
                return "无效的IP";
            }
            if (!String.IsNullOrWhiteSpace(this.Remark) && this.Remark.Length > 100)
            {
                return "备注长度过长";
            }
            if (!String.IsNullOrWhiteSpace(this.Remark) && !RegexPlus.checkRegularLetters(this.Remark))
            {
                return CommonHandler.RegularLettersError;
            }
            return String.Empty;
        }

        /// <summary>
        /// SDK清理资源
        /// </summary>
        public override void cleanup()
        {
            // Talk is closed before the preview, each step guarded by its own flag.
            if (talk)
            {
                stopTalk();
            }
            stopRealPlay();
        }

        /// <summary>
        /// 退出SDK，应用程序退出时调用
        /// </summary>
        public static void exitSdk()
        {
            if (m_bInitSDK)
            {
                IPCameraCenter.Instance.exitSdk();
                m_bInitSDK = false;
            }
        }
        /// <summary>
        /// 初始化SDK
        /// 所有操作运行前必须初始化
        /// 操作错误返回错误码均为负数
        /// </summary>
        /// <returns></returns>
        public override bool init()
        {
            return true;
        }

        /// <summary>
        /// 记录并提示错误信息
        /// </summary>
        private void reportMsg()
        {
            // The text comes from the center's last error, so it describes the most recent failure
            // there; it is both logged and stored in Message.
            string s = "IP对讲错误：" + IPCameraCenter.Instance.lastErrorMsg;
            DalsaVo.Logger.Error(s);
            this.Message = s;
        }

        /// <summary>
        /// 启动监控
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public override bool startRealPlay(IntPtr handle)
        {
            this.handle = handle;
            // Emergency-call and center-verify modes first put the device into a simulated call,
            // then go on to open the preview below.
            if (this.openCameraType == OpenCameraType.EmergencyCall || this.openCameraType == OpenCameraType.CenterVerify)
            {
                this.simulate_Call();
            }

            //不需要启动监控
            if (this.openCameraType == OpenCameraType.AnswerCall) return true;
            // In answer-call mode the method has already returned with only the handle saved,
            // leaving isPlaying false. Otherwise the flag prevents a second open; on failure the
            // error is reported and the flag stays false, so a later call retries.
            if (!this.isPlaying)
            {
                bool b = IPCameraCenter.Instance.openCamera(IP, handle);
                if (!b)
                {
                    reportMsg();
                    return false;
                }
                isPlaying = true;
            }
            return true;
        }
        /// <summary>
        /// 停止监控
        /// </summary>
        public override void stopRealPlay()
        {
            // isPlaying is cleared only when closeCamera succeeds, so after a failure the next
            // stopRealPlay tries again. The one-second Sleep follows every attempt and blocks the
            // calling thread, which also delays startTalk and cleanup.
            if (isPlaying)
            {
                bool ret = IPCameraCenter.Instance.closeCamera(IP);//预览退出
                if (!ret)
                {
                    reportMsg();
                }
                else isPlaying = false;
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// 启动对讲的方式来接收通话
        /// </summary>
        /// <returns></returns>
        public bool answerCall()
        {
            // Unlike startTalk, this does not stop the preview first; talk is set only after the
            // center accepts the call.
            if (!talk)
            {
                bool ret = IPCameraCenter.Instance.answerCall(IP,handle);
                if (!ret)
                {
                    reportMsg();
                    return false;
                }
                talk = true;
            }
            return true;
        }
        /// <summary>
        /// 打开对讲
        /// </summary>
        /// <returns></returns>
        public override bool startTalk()
        {
            if (!talk)
            {
                // The preview is closed before audio opens. Answer-call mode accepts the incoming
                // call and any other mode opens talk directly, both using the handle saved by
                // startRealPlay.
                this.stopRealPlay();
                bool b = false;
                if(this.openCameraType == OpenCameraType.AnswerCall)
                    b = IPCameraCenter.Instance.answerCall(IP, handle);
                else
                    b = IPCameraCenter.Instance.OPenTalk(IP, handle);
                if (!b)
                {
                    reportMsg();
                    return false;
                }
                talk = true;
            }
            return true;
        }
        /// <summary>
        /// 结束对讲
        /// </summary>
        public override void stopTalk()
        {
            if (talk)
            {
                // talk is cleared whatever CloseTalk does, so the next startTalk always opens
                // again.
                IPCameraCenter.Instance.CloseTalk(this.IP);
                talk = false;
            }
        }

        /// <summary>
        /// 模拟摄像机呼叫状态
        /// </summary>
        public void simulate_Call()
        {
            IPCameraCenter.Instance.simulateCall(this.IP, this.openCameraType);
        }

        /// <summary>
        /// 填充数据对象
        /// </summary>
        public override void fillData(DataRow row)
        {
            base.fillData(row);
            // unm holds openDoorType and psw holds requestHoldSeconds. A null or blank cell keeps
            // the current value, and non-numeric text makes int.Parse throw FormatException.
            if (row["unm"] != null && !string.IsNullOrWhiteSpace(row["unm"].ToString())) this.openDoorType = int.Parse(row["unm"].ToString());
            if (row["psw"] != null && !string.IsNullOrWhiteSpace(row["psw"].ToString())) this.requestHoldSeconds = int.Parse(row["psw"].ToString());
        }

        /// <summary>
        /// 更新到数据库
        /// </summary>
        public override bool update()
        {
            // Only unm and psw change; the row is located by the controller's sid, the device
            // tunnel and the fixed BRAND filter.
            return SQLManagement.SendWithNoReceipt(string.Format(" update  cameras set unm='{1}',psw='{2}'   where di ={0} and devicetunnel={3}  and BRAND = 2", this.currentDev.sid, this.openDoorType, this.requestHoldSeconds,(int)this.DeviceTunnel), 30000);
        }

        /// <summary>
        /// 插入到数据库
        /// </summary>
        public override bool insert(int di)
        {
            // IP and Remark pass through sqlText to double their quotes; the other values are
            // numbers formatted straight into the text, with the brand stored as its byte value.
            return SQLManagement.SendWithNoReceipt(String.Format("INSERT INTO CAMERAS (IP, BRAND, UNM, PSW, TUNNEL, PORT, REMARK,di,deviceTunnel)VALUES ('{0}', {1}, '{2}', '{3}', {4}, {5}, '{6}',{7},{8})", sqlText(this.IP), (byte)this.Brand, this.openDoorType, this.requestHoldSeconds, this.Tunnel, this.Port, sqlText(this.Remark), di,(int)this.DeviceTunnel), 30000);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string sqlText(string value)
        {
            // Doubles each single quote so it stays inside the SQL literal, for example a'b
            // becomes a''b. Null stays null, which String.Format writes as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
