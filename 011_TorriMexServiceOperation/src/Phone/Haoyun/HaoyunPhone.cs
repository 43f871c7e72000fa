/*
 * Drives an IP intercom through the native call-center library and keeps one active call in
 * currentPhone. init registers handleCallback with the library and adds the call center at the
 * given address; success stays false until that add returns 0. The library then reports call-state
 * changes on its own thread through handleCallback. Those reports and the answerCall, call, hungup
 * and reject methods all read and replace currentPhone. Each state they set goes through
 * IPPhone.state, which notifies its stateChanged listener. While an incoming call is ringing, a
 * thread-pool loop in Ring plays the bell until currentPhone is cleared or leaves RequestAnswer.
 */
using DalsaVo;
using DalsaVo.Events;
using TorriMex.Basic;
using TorriMex.ServiceOperation.SysaniaEvents;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TorriMex.ServiceOperation.Phone.Haoyun
{
    public class HaoyunPhone : IIpPhone
    {
        //振铃文件
        string bellFile = Path.Combine(EnvironmentInfo.audioFilePath, "bell.wav");

        /// <summary>
        /// Kept in a field so the delegate handed to native code stays referenced while this object
        /// lives; a delegate reachable only from native code can be collected by the garbage
        /// collector.
        /// </summary>
        private NotifyStateChange callback = null;

        private string _msg;
        private string serverIP;
        private int serverPort;
        /// <summary>
        /// True only after IPPhoneAddCallCenter returned 0 in init; dispose clears it, and a failed
        /// re-init sets it back to false.
        /// </summary>
        bool _success;

        /// <summary>
        /// 接听
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public bool answerCall(IPPhone phone)
        {
            // Nothing happens unless the call center was added. Even then the result is success,
            // not the SDK's return value.
            if (success)
            {
                //停止铃声
                SoundPlayer.stop();
                // Returns false if there is no current call. The phone argument is ignored in favour
                // of currentPhone.
                var current = currentPhone;
                if (current == null)
                    return false;
                // Leaving RequestAnswer also stops the Ring loop, which checks that state on each
                // pass.
                current.state = PhoneState.Talking;
                HaoyunSDK.IPPhoneAnswerCall(serverIP);
            }
            return success;
        }

		/// <summary>
		/// 呼叫
		/// </summary>
		/// <param name="phone"></param>
		/// <returns></returns>
		public bool call(IPPhone phone)
        {
            //success
            if (success)
            {
                // The phone is stored before dialling so later callbacks can match it. The panel
                // number sent is Tunnel minus one, so a Tunnel of 3 is sent as "2".
                currentPhone = phone;
                HaoyunSDK.IPPhoneTalk(serverIP, currentPhone.IP, (currentPhone.Tunnel - 1).ToString());
            }

            return success;
        }

        /// <summary>
        /// 获取当前设备
        /// </summary>
        public IPPhone currentPhone { get; private set; }

        /// <summary>
        /// 释放资源，关闭连接等
        /// </summary>
        public void dispose()
        {
            // Cleared first so that answerCall and call do nothing once the library is terminated.
            _success = false;
            HaoyunSDK.TerminaterIPPhone();
        }

        /// <summary>
        /// 挂断
        /// </summary>
        /// <returns></returns>
        public bool hungup()
        {
            // Returns true whether or not a call was active. Setting End fires the phone's
            // stateChanged before the reference is dropped.
            if (currentPhone != null)
            {
                HaoyunSDK.IPPhoneHangup(serverIP);
                //停止铃声
                SoundPlayer.stop();

                currentPhone.state = PhoneState.End;
                currentPhone = null;
            }

            return true;
        }

        /// <summary>
        /// 回调，设备状态改变
        /// </summary>
        /// <param name="state"></param>
        /// <param name="callcenter"></param>
        void handleCallback(IntPtr state, IntPtr callcenter)
        {
            // Callbacks for other call centers are ignored, so only events from the address stored
            // by init are handled.
            var callcenterStr = Marshal.PtrToStringAnsi(callcenter);
            if (!callcenterStr.Equals(this.serverIP))
                return;

            IPPhoneGeneralState ipPhoneInfo = new IPPhoneGeneralState();
            int tunnel = -1;
            // The native structure is marshalled into a managed value before any field is read.
            ipPhoneInfo = (IPPhoneGeneralState)Marshal.PtrToStructure(state, typeof(IPPhoneGeneralState));

            Logger.Debug($"=================code:{ipPhoneInfo.code},new_state:{ipPhoneInfo.new_state},old_state:{ipPhoneInfo.old_state},peercallID:{ipPhoneInfo.peercallID},msg:{ipPhoneInfo.message}=========================");


            // The message carries the zero-based panel number. If it is not numeric, TryParse sets
            // tunnel to 0, not to the -1 it started with.
            int.TryParse(ipPhoneInfo.message, out tunnel);

            switch (ipPhoneInfo.new_state)
            {
                // 被叫的电话按下免提(talk)键产生，此状态报到系统服务 主叫方
                case IPPhonestate.GSTATE_CALL_OUT_CONNECTED:
                    {
                        // An outgoing call becomes Talking only when the phone is still
                        // RequestTalk and the peer IP matches.
                        if (currentPhone != null && currentPhone.state == PhoneState.RequestTalk)
                        {
                            if (currentPhone.IP == ipPhoneInfo.peercallID)
                            {
                                // 被叫接听状态
                                currentPhone.state = PhoneState.Talking;
                            }
                        }
                    }
                    break;
                // 对方已经呼入此号码，我方作为被叫应答时，摘机后会产生此状态报到系统，被叫方
                case IPPhonestate.GSTATE_CALL_IN_CONNECTED:
                    {
                        // The ringing call was picked up elsewhere. AnsweredByotherOne ends the
                        // Ring loop, and releasing currentPhone lets the next invite through.
                        if (currentPhone != null && currentPhone.IP == ipPhoneInfo.peercallID && currentPhone.Tunnel - 1 == tunnel)
                        {
                            if (currentPhone.state == PhoneState.RequestAnswer)
                            {
                                currentPhone.state = PhoneState.AnsweredByotherOne;
                                currentPhone = null;
                            }
                        }
                    }
                    break;
                // 挂机后的状态报到系统
                case IPPhonestate.GSTATE_CALL_END:
                    {
                        // A call end counts only for the current phone with the same IP and
                        // zero-based panel (Tunnel - 1); other hang-ups are ignored.
                        if (currentPhone != null && currentPhone.IP == ipPhoneInfo.peercallID && currentPhone.Tunnel - 1 == tunnel)
                        {
                            currentPhone.state = PhoneState.End;
							currentPhone = null;
                        }
                    }
                    break;
               
                //响铃时产生的状态, 被叫方  拷贝需要判断是否重复发生
                case IPPhonestate.GSTATE_CALL_IN_INVITE:
                    {
                        // One call at a time: a new or repeated invite is dropped while
                        // currentPhone is set or when the caller IP is blank.
                        if (string.IsNullOrWhiteSpace(ipPhoneInfo.peercallID) || currentPhone != null)
                            return;
                        // tunnel + 1 turns the reported zero-based panel back into the stored
                        // Tunnel, so panel "2" looks up Tunnel 3. An unknown caller leaves
                        // currentPhone null.
                        currentPhone = PhoneManagement.Instance.getCameraByIPAndTunnel(ipPhoneInfo.peercallID, tunnel + 1);
                        if (currentPhone != null)
                        {
                            currentPhone.state = PhoneState.RequestAnswer;
                            // Ringing runs on the thread pool so the native callback returns at
                            // once; the call event is then published with the phone.
                            System.Threading.ThreadPool.QueueUserWorkItem((s) =>
                            {
                                Ring();
                            });
                            //发消息
                            EventAggregator.Instance.GetEvent<IPPhoneCallEvent>().Publish(currentPhone);
                        }
                    }
                    break;
            }
        }

        // 振铃 1声/3s
        void Ring()
        {
            // currentPhone is read again on every pass, so hungup, reject or a callback that
            // clears it or changes its state ends the loop. Each pass plays the bell once.
            for (var phone = currentPhone; phone != null && phone.state == PhoneState.RequestAnswer; phone = currentPhone)
            {
                //发声
                SoundPlayer.play(bellFile, false);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public void init(string ip, int port)
        {
            // The delegate is created once and reused when init is called again.
            if (callback == null)
                callback = new NotifyStateChange(handleCallback);

            var flag = HaoyunSDK.InitIPPhone(callback, IntPtr.Zero);
            // A non-zero result only sets the message; _success keeps its earlier value.
            if (flag != 0)
            {
                _msg = "端口被占用";
            }
            else
            {
                // On re-initialization the previously added call center is removed before the new
                // address is added.
                if (success && !string.IsNullOrWhiteSpace(serverIP))
                {
                    HaoyunSDK.IPPhoneDelCallCenter(serverIP);
                }

                // The port is cast to ushort without a range check; in the default unchecked
                // context 65536 becomes 0.
                if (HaoyunSDK.IPPhoneAddCallCenter(ip, (ushort)port) == 0)
                {
                    _success = true;
                    serverIP = ip;
                    serverPort = port;
                }
                else
                {
                    // On failure serverIP and serverPort keep their old values.
                    _success = false;
                }
            }
        }

        /// <summary>
        /// 拒绝
        /// </summary>
        /// <returns></returns>
        public bool reject()
        {

            //停止铃声
            SoundPlayer.stop();

            // Clearing currentPhone also stops the Ring loop; the phone's own state is left as it
            // was.
            HaoyunSDK.IPPhoneRejectReply(serverIP);
            currentPhone = null;
            return true;
        }

		/// <summary>
		/// 是否链接成功
		/// </summary>
		public bool success { get { return _success; } }

		/// <summary>
		/// 获取错误
		/// </summary>
		/// <returns></returns>
		public string msg()
		{
			return _msg;
		}
	}

	/// <summary>
	/// 昊云SDK封装类
	/// </summary>
	public class HaoyunSDK
	{
		/// <summary>
		/// Every import below loads this one library with the StdCall convention.
		/// </summary>
		private const string dllFolder = ".\\Haoyun\\IPPhoneStatus.dll";

		/// <summary>
		/// 昊云底层控制接口封装
		/// 参数：NeedToSignin 如果为1则需要自动进行签到 如果为0则不需要进行签到  回调函数需要进行签到
		/// 参数：返回值为0时表示打开端口成功，-1表示无法获取到IP列表；-2表示绑定UDP端口失败，-3表示创建本地SOCKET失败，
		/// -4表示本地未指定IP地址，-5表示绑定状态监测端口失败，-6表示绑定状态监测端口失败，因为端口被占用 -7表示状态监测消息处理回调函数为空
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int InitIPPhone(NotifyStateChange state, IntPtr CallCenterIPAddr);

		/// <summary>
		/// 终止IP摄像头的SDK
		/// 返回值为0表示终止成功，返回-1时表示加载IP摄像头SDK的动态库失败
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int TerminaterIPPhone();

		/// <summary>
		/// 添加呼叫中心
		/// 参数： CallCenterIPAddr 一个字符串，为呼叫中心的IP地址信息； Port 一个双字型数据，为呼叫中心的状态监测端口号。
		/// 返回0表示添加呼叫中心成功，-1表示字符串长度超出
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int IPPhoneAddCallCenter(string CallCenterIPAddr, UInt16 Port);

		/// <summary>
		/// 根据IP地址在终端中删除并断开指定的呼叫中心
		/// 参数：CallCenterIPAddr 一个字符串，为呼叫中心的IP地址信息
		/// 0表示执行成功，-1表示字符串长度超出，-2表示本地SOCKET为空，-3表示未指定呼叫中心IP地址
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int IPPhoneDelCallCenter(string CallCenterIPAddr);

		/// <summary>
		/// 通话及播放铃声功能
		/// 参数：CallCenterIPAddr 一个字符串，为主机的IP地址信息，通常是由上层输入指定，如果是使用获取主机IP地址命令 Haoyun_GetCallCenter() 获得的数据,那么方法中会自动忽略这个参数
		/// NetDevIPAddr 一个字符串，为网络设备的IP地址信息
		/// PanelNum 面板编号
		/// 0表示执行成功，-1表示字符串长度超出，-2表示目标IP地址为空
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int IPPhoneTalk(string CallCenterIPAddr, string NetDevIPAddr, string PanelNum);

		/// <summary>
		/// 挂断正在进行的通话，同时关闭铃声播放。
		/// 参数：CallCenterIPAddr 一个字符串，为主机的IP地址信息，通常是由上层输入指定，如果是使用获取主机IP地址命令
		///Haoyun_GetCallCenter() 获得的数据,那么方法中会自动忽略这个参数
		/// 返回：0表示执行成功，-1表示字符串长度超出，-2表示目标IP地址为空
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int IPPhoneHangup(string CallCenterIPAddr);

		/// <summary>
		/// 接听方法
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int IPPhoneAnswerCall(string CallCenterIPAddr);

		/// <summary>
		/// 拒绝方法
		/// 参数：CallCenterIPAddr 一个字符串，为主机的IP地址信息，通常是由上层输入指定，如果是使用获取主机IP地址命令
		///Haoyun_GetCallCenter() 获得的数据,那么方法中会自动忽略这个参数
		/// 返回：0表示执行成功，-1表示字符串长度超出，-2表示目标IP地址为空
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int IPPhoneRejectReply(string CallCenterIPAddr);

		/// <summary>
		/// 开关输出状态
		/// 参数：CallCenterIPAddr 一个字符串，为主机的IP地址信息，通常是由上层输入指定，如果是使用获取主机IP地址命令
		///Haoyun_GetCallCenter() 获得的数据,那么方法中会自动忽略这个参数
		///DevIPAddr 联网版的IP地址
		///Port 开关门模块的端口号，数据类型 INT 端口号范围（1---255）
		///IsOpen 开门还是关门 1-开门 0-关门
		///OpenDelayTime 开门延时时间，数据类型 INT 延时范围：1-65535（秒）
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int IPPhoneCtrlOutput(string CallCenterIPAddr, string DevIPAddr, int Port, bool IsOpen, int OpenDelayTime);


		/// <summary>
		/// 设置嵌入式信息 显示在终端液晶屏上
		/// 参数：CallCenterIPAddr 一个字符串，为主机的IP地址信息，通常是由上层输入指定，如果是使用获取主机IP地址命令
		///Haoyun_GetCallCenter() 获得的数据,那么方法中会自动忽略这个参数
		///DevIPAddr 联网版的IP地址
		///0表示执行成功，-1表示字符串长度超出，-2表示目标IP地址为空
		/// </summary>
		[DllImport(dllFolder, CallingConvention = CallingConvention.StdCall)]
		public static extern int IPPhonContrlMsg(string CallCenterIPAddr, string DevIPAddr, string msg);
	}
}
