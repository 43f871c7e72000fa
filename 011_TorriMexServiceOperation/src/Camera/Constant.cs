/*
 * Declares the numbers and callback shapes shared with a native SDK. Callback event codes are
 * grouped by hundreds: 1xx requests, 2xx posted notices, 3xx connection events and 4xx media data.
 * Error codes use zero for success and negative values for every failure. The file also holds
 * device-state and terminal-type values, the delegate signatures handed to native code, and one
 * recording-period struct. Nothing here runs, but each value must equal the native side's number,
 * so renumbering a member breaks interop.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TorriMex.ServiceOperation.Camera
{
    /// <summary> 事件类型 </summary>
    public enum enSdkCbType
    {
        /// <summary>
        /// Request codes run from 101 to 114 with no gaps, and most come as open/close or get/set
        /// pairs.
        /// </summary>
        CB_Asw_OpenTermAV = 101,	/// Asw请求终端打开视频采集
        CB_Asw_CloseTermAV = 102,	/// Asw请求终端关闭视频采集
        CB_Asw_OpenTermTalk = 103,	/// Asw请求终端打开对讲模式
        CB_Asw_CloseTermTalk = 104,	/// Asw请求终端关闭对讲模式
        CB_Asw_OpenTermLock = 105,	/// Asw请求终端打开开锁接口
        CB_Asw_CloseTermLock = 106,	/// Asw请求终端关闭开锁接口
        CB_Asw_EnableTermMD = 107,	/// Asw请求终端开启移动侦测
        CB_Asw_DisableTermMD = 108,	/// Asw请求终端关闭移动侦测
        CB_Asw_DismissTermAlm = 109,/// Asw请求终端关闭声音告警
        CB_Asw_GetDirItems = 110,	/// Asw请求获取终端指定目录下的文件列表
        CB_Asw_DownloadFile = 111,	/// Asw请求下载指定文件
        CB_Asw_GetAudLevel = 112,	/// Asw请求获取终端音频增益
        CB_Asw_SetAudLevel = 113,	/// Asw请求设置终端音频增益
        CB_Asw_DeleteDirFile = 114,	/// Asw请求删除终端指定目录下的指定文件

        /// <summary>
        /// Notice codes start at 201 and stay contiguous through 210; the host-call state at 208
        /// sits between the alarm notices and the MP3 and download notices.
        /// </summary>
        CB_Post_TermSos = 201,		/// 接到终端SOS告警
        CB_Post_TermState = 202,	/// 接到终端工作状态改变
        CB_Post_HostState = 203,	/// 接到转播主机工作状态改变
        CB_Post_TermMD = 204,		/// 接到终端移动侦测告警
        CB_Post_TermDismiss = 205,	/// 接到终端解除告警
        CB_Post_TermNoiseAlm = 206,	/// 接到终端噪音告警
        CB_Post_TermDelayAlm = 207,	/// 接到终端延时告警

        CB_Post_HostCallState = 208,//转播主机与对讲主机相连通状态

        CB_Post_Mp3PlayFinish = 209,/// MP3播放结束
        CB_Post_DownloadProg = 210, /// 下载文件进度

        /// <summary>
        /// Connection codes 301 to 304 come as result/lost pairs, one pair for the ABX link and one
        /// for the relay host.
        /// </summary>
        CB_Event_AbxCnnResult = 301,/// ABX连接结果
        CB_Event_AbxCnnLost = 302,	/// ABX连接断开
        CB_Event_HostCnnResult = 303,/// 转播主机连接结果
        CB_Event_HostCnnLost = 304,	 /// 转播主机连接断开

        /// <summary>
        /// Media data codes 401 to 407 each name the source of the audio or video buffer.
        /// </summary>
        CB_Data_TermVideo = 401,	/// 接收到终端视频数据
        CB_Data_TermAudio = 402,	/// 接收到终端音频数据
        CB_Data_PcVideo = 403,		/// 接收到电脑端视频数据
        CB_Data_PcAudio = 404,		/// 接收到电脑端音频数据
        CB_Data_BypassAudio = 405,	/// 接收到终端混音音频数据
        CB_Data_HostVideo = 406,	/// 接收到转播主机终端视频数据
        CB_Data_HostAudio = 407,    /// 接收到自己的转播音频数据
    }

    /// <summary> SDK错误代码定义 </summary>
    public enum enSdkErrCode
    {
        /// <summary>
        /// Only zero means success; every other code here is negative, so any result below zero is
        /// a failure.
        /// </summary>
        KERR_SUCCESS = 0,    /// 成功
        KERR_UNKNOWN = -1,    /// 未知

        /// <summary>
        /// The -901 to -919 block covers initialisation, parameter, socket, file and device-state
        /// failures.
        /// </summary>
        KERR_NOT_INIT = -901,	/// SDK未初始化
        KERR_INVALID_PARAMETER = -902,	/// 非法参数
        KERR_CONNECT_TIMEOUT = -903,	/// 连接超时
        KERR_SOCKET_RECV_ERROR = -904,	/// 网络接收数据异常
        KERR_ALREADY_CONNECTED = -905,	/// 已经建立连接
        KERR_NOT_CONNECTED = -906,	/// 尚未建立连接
        KERR_DEVICE_BUSY = -907,	/// 设备正忙，请稍候重试
        KERR_HOST_REGISTER_ERROR = -908,	/// 对讲主机注册失败，请检查是否该主机编号重复注册
        KERR_INVALID_DEV_STATE = -909,	/// 非法的设备状态
        KERR_LISTEN_PORT_ERROR = -910,   /// 监听端口占用
        KERR_OPEN_FILE_ERROR = -911,	/// 无法创建文件
        KERR_INVALID_FILE_PATH = -912,   /// 无效的文件路径
        KERR_INVALID_FILE_SIZE = -913,   /// 文件大小非法
        KERR_INVALID_FILE_DATA = -914,   /// 文件内容异常
        KERR_TERM_IS_OCCUPIED = -915,   /// 终端号被占用
        KERR_GROUP_NOT_SETUP = -916,   /// 主机尚未选组
        KERR_ALREADY_OPEN = -917,	/// 视频已经打开
        KERR_DATA_NOT_SYNC = -918,   /// 指定的文件尚未同步
        KERR_INVALID_BIOS_VERSION = -919,    /// 非法的固件版本号

        /// <summary>
        /// The -701 to -710 block covers registration and numbering conflicts between hosts,
        /// terminals and groups.
        /// </summary>
        KERR_HST_NUM_OCCUPIED = -701,   /// 该主机已注册
        KERR_TRM_NUM_OCCUPIED = -702,   /// 该终端已注册
        KERR_HST_NUM_NOT_EXISTENT = -703,   /// 该主机未注册
        KERR_TRM_NUM_NOT_EXISTENT = -704,   /// 此转播主机未配置下的该终端未注册
        KERR_HST_IS_IN_CALLING = -705,   /// 此主机正在通话中
        KERR_TRM_NUM_NOT_FIT_HOST = -706,   /// 该终端与此主机不配套
        KERR_HST_CNT_REACH_MAX = -707,   /// 不能再添加对讲主机了
        KERR_GROUP_NUM_NOT_EXISTENT = -708,   /// 该组编号不存在
        KERR_DEV_NUM_OCCUPIED = -709,   /// 设备编号被占用
        KERR_DEV_NOT_REGISTERED = -710,   /// 未注册的设备
    }

    /// <summary>
    /// Device states run from 0 to 5, and only 0 is offline.
    /// </summary>
    public enum enSdkDevState
    {
        TSDK_DEV_STATE_OFFLINE = 0,		/// 离线
        TSDK_DEV_STATE_ONLINE = 1,		/// 在线
        TSDK_DEV_STATE_BROAD_MP3 = 2,		/// 正在播放MP3
        TSDK_DEV_STATE_TALKING = 3,		/// 正在和对讲主机通话
        TSDK_DEV_STATE_BROAD_VOICE = 4,		/// 正在播放报警pcm音乐（持续200ms）
        TSDK_DEV_STATE_CALLING = 5,     /// 双向对讲状态（会继续发送视频和状态包）
    }

    public enum enSdkTermType
    {
        TSDK_TERM_UNKNOWN = 0,		/// 未知
        TSDK_TERM_TALK_BROAD = 1,		/// 对讲转播终端
    }

    /// <summary>
    /// None of these delegates has UnmanagedFunctionPointer, so when passed to native code they use
    /// the platform's default calling convention. Any instance handed over must stay referenced
    /// from managed code for as long as native code may call it, or the garbage collector can
    /// reclaim it.
    /// </summary>
    public delegate int fServiceCallBack(int lHandle, string pIp, ushort wPort, int lCommand, IntPtr pParam, ushort dwParamLen, IntPtr dwUserData);

    /// <summary>
    /// Unlike fServiceCallBack, this returns bool, and the peer address arrives as a raw IntPtr
    /// that has to be turned into a string with Marshal.
    /// </summary>
    public delegate bool fMessCallBack(int lCommand, int lLoginID, IntPtr pBuf, uint dwBufLen, IntPtr pchDVRIP, int nDVRPort, uint dwUser);

    /// 实时监视数据回调
    public delegate void fRealDataCallBack(int lRealHandle, uint dwDataType, IntPtr pBuffer, uint dwBufSize, IntPtr dwUser);

    public delegate void fRealDataCallBackEx(int lRealHandle, uint dwDataType, IntPtr pBuffer, uint dwBufSize, int param, IntPtr dwUser);

    /// 解码数据回调
    public delegate int fDataCallBack(int lRealHandle, uint dwDataType, IntPtr pBuffer, uint dwBufSize, uint dwUser);

    /// <summary>音频数据回调 </summary>
    public delegate void fAudioDataCallBack(int lTalkHandle, byte[] pDataBuf, int dwBufSize, byte byAudioFlag, IntPtr dwUser);

    /// <summary>断线回调 </summary>
    public delegate void fDisConnect(int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser);

    /// <summary>重连回调 </summary>
    public delegate void fHaveReConnect(int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser);

    /// <summary>
    /// Progress is the ratio of the two sizes, so 512 of 2048 is 25%; a zero total has to be
    /// checked before dividing.
    /// </summary>
    public delegate void fDownLoadPosCallBack(int lPlayHandle, uint dwTotalSize, uint dwDownLoadSize, IntPtr dwUser);

    /// 回放时间下载
    public delegate void fTimeDownLoadPosCallBack(int lPlayHandle, int dwTotalSize, int dwDownLoadSize, int index, NET_RECORDFILE_INFO recordfileinfo, IntPtr dwUser);

    /// <summary> 搜索设备回调 </summary>
    /// <param name="pDevNetInfo">设备信息</param>
    /// <param name="pUserData">用户数据</param>
    /// <returns></returns>
    public delegate void fSearchDevicesCB(IntPtr pDevNetInfo, IntPtr pUserData);

    public delegate void fDrawCallBack(int lLoginID, int lPlayHandle, IntPtr hDC, IntPtr dwUser);

    public delegate int fAnalyzerDataCallBack(int lAnalyzerHandle, uint dwAlarmType, IntPtr pAlarmInfo, IntPtr pBuffer,
                                          uint dwBufSize, uint dwUser, int nSequence, IntPtr reserved);

    /// <summary> 升级回调函数 </summary>
    public delegate void fUpgradeCallBack(int lLoginID, uint lUpgradechannel, int nTotalSize, int nSendSize, uint dwUser);

    /// <summary> 透明通道回调 </summary>
    public delegate void fTransComCallBack(int lLoginID, int lTransComChannel, byte[] pBuffer, int dwBufSize, IntPtr dwUser);

    /// <summary> 抓拍图片回调 </summary>
    public delegate void fSnapRev(int lLoginID, IntPtr pBuf, uint RevLen, uint EncodeType, uint CmdSerial, uint dwUser);

    /// <summary> 人脸智能搜索按键状态回报 </summary>
    public delegate void fFaceFindState(int lLoginID, int lAttachHandle, IntPtr pstStates, int nStateNum, uint dwUser);

    /// <summary> 录像属性 </summary>
    public struct struPeriod
    {
        /// 开始结束时间
        public NET_TSECT struSect;

        ///动态检测录象使能
        public bool bMdEn;

        ///报警录象使能
        public bool bAlarmEn;

        ///系统定时使能
        public bool bTimerEn;

        /// <summary>
        /// ByValArray with SizeConst 4 lays the four UInt32 values inline, 16 bytes, instead of as
        /// a pointer; by default each bool field above also marshals as a four-byte Win32 BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt32[] dwRev;
    }
}
