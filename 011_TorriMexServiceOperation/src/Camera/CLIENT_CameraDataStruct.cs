/*
 * Declares managed mirrors of native SDK structures for camera alarm, storage, encryption and
 * configuration data, for passing across unmanaged calls. With no StructLayout attribute each
 * struct gets C#'s default sequential layout, so the field order here is the native field order
 * and must not be rearranged. Fixed-size buffers are ByValArray arrays stored inline; an array
 * shorter than its SizeConst makes marshaling to native memory fail. In ALARM_UPLOAD_IVS_INFO the
 * fields with no access modifier are private yet still hold their place in the layout.
 */
using System.Runtime.InteropServices;

namespace TorriMex.ServiceOperation.Camera
{
    /// <summary>
    /// BENQ_DBSDK_2.0 优化度调节参数(两级)
    /// </summary>
    public struct ADJUST_LEVEL_SEP
    {
        public int nType;	    // 调节类型,0表示优化度,非0表示压缩码流大小
        public int nTime;	    // 时段,(1 -- N)或者是0(不区分时段)
        public int nLevel;	    // 级别,(1 -- N)
    };

    public struct ALARMCTRL_PARAM
    {
        public uint dwSize;
        public int nAlarmNo;
        public int nAction;
    }

    /// <summary>
    /// Two ushort fields make a 4-byte native block, with index at offset 0 and state at offset 2.
    /// </summary>
    public struct ALARM_CONTROL
    {
        public ushort index;
        public ushort state;
    }

    public struct ALARM_NET_INFO
    {
        public uint dwSize;
        public int nAction;
        public int nChannelID;
    }

    public struct ALARM_RECORDING_CHANGED
    {
        public int nChannel;
        /// <summary>
        /// An int followed by these 12 inline bytes gives a 16-byte native block.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] reserved;
    }

    public struct ALARM_RECORD_FAILED_INFO
    {
        public uint dwSize;
        public int nAction;
        public int nIndex;
    }

    /// <summary>
    /// 磁盘热插拔报警控制信息
    /// </summary>
    public struct ALARM_STORAGE_HOT_PLUG_INFO
    {
        ///< 报警动作,0:开始;1:停止
        public int nAction;

        ///< 热插拔动作
        public EM_STORAGE_HOT_PLUG_ACTION emHotPLugAction;

        ///< 设备名
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szDevice;

        ///< 介质类型
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szMediaType;

        ///< 总线类型
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szBusType;

        ///< 设备挂载点
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szMountOn;

        ///< 物理盘号
        public int nPhysicNo;

        ///< 逻辑盘号 
        public int nLogicNo;

        /// <summary>
        /// The trailing reserved bytes count toward the native size, so removing them would change
        /// the struct size the native side sees by 128 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] bReserved;
    }

    /// <summary>
    /// IVS智能行为上传信息
    /// </summary>
    public struct ALARM_UPLOAD_IVS_INFO
    {
        ///< 本结构体大小
        public uint dwSize;

        ///< 报警发生时间
        NET_TIME stuTime;

        ///< 本事件所属的规则组名称
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] szDomainName;

        ///< 通道号
        int nChannelID;

        ///< 事件类型，参考事件列表
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] szType;

        ///< 事件状态 0:非法值 1:规则开始触发 2:规则结束触发
        int nState;

        ///< 本事件所属的规则名称
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szRuleName;

        ///< 发送报警的设备IP
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] szIPAddress;

        ///< 端口
        int nPort;

        ///< 设备mac地址
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] szMacAddress;

        ///< 抓拍的图片路径
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
        public byte[] szPicFilePath;

        ///< 抓拍的图片数目
        int nPicFileNum;

        ///< 已经上传服务器的抓拍的图片数目
        int nUploadPicFileNum;

        ///< 事件所属的通道掩码，如果bit位为1，表明属于通道掩码(包含nChannelID)
        public uint dwChannelMask;
    }






    /// <summary>
    /// Lays out as 16 bytes: the ushort at offset 0, the byte at 2 and the 13 reserved bytes at 3
    /// through 15, with no padding.
    /// </summary>
    public struct ALGO_PARAM_INFO
    {
        public ushort wEncryptLenth;		//内容加密后长度
        public byte byAlgoWorkMode;			//工作模式 目前仅支持CTR
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public byte[] reserved;				//保留
    }

    public struct AV_CFG_AccessFilter
    {
        public int nStructSize;
        /// <summary>
        /// Marshaled as a 4-byte Win32 BOOL rather than one byte, so nType starts at offset 8.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool bEnable;
        public int nType; //0-Black 1-White 2-Black&White
        public int nWhiteListNum;
        /// <summary>
        /// Each list buffer is 256 × 128 × 3 = 98,304 bytes, making the whole struct 196,628 bytes;
        /// each count field sits just before its own buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256 * 128 * 3)]
        public byte[] szWhiteList;
        public int nBlackListNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256 * 128 * 3)]
        public byte[] szBlackList; 
    }

    /// <summary>
    /// BENQ_DBSDK_2.0 自动维护
    /// </summary>
    public struct AV_CFG_AutoMaintain
    {
        /// <summary>
        /// Ten consecutive int fields give a 40-byte block with no padding.
        /// </summary>
        public int nStructSize;
        public int nAutoRebootDay;          // 重新启动星期 
        public int nAutoRebootHour;         // 重新启动时间 [0-23]. -1为不自动重启
        public int nAutoRebootMinute;       // 重新启动时间 [0-59]. -1为不自动重启 
        public int nAutoShutdownDay;        // 自动关机星期 
        public int nAutoShutdownHour;       // 自动关机时间 [0-23]. -1为不自动重启
        public int nAutoShutdownMinute;     // 自动关机时间 [0-59]. -1为不自动重启 
        public int nAutoStartupDay;         // 自动开机星期 
        public int nAutoStartupHour;        // 自动开机时间 [0-23]. -1为不自动重启 
        public int nAutoStartupMinute;      // 自动开机时间 [0-59]. -1为不自动重启 
    }

    public struct AV_CFG_ChannelDisplaySource
    {
        public int nStructSize;								//本结构体大小
        public int nWindowNum;								//监视窗口编号
        /// <summary>
        /// The 128 AV_CFG_DisplaySource elements are stored inline, so this struct's size is 8
        /// bytes plus 128 times that element's native size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public AV_CFG_DisplaySource[] stuSource;			//由远程设备经编解码以多画面来显示的视音频数据
    };

    public struct AV_CFG_ChannelName
    {
        public int nStructSize;
        public int nSerial;
        /// <summary>
        /// The 64-byte name buffer follows two ints, for 72 bytes in total.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szName;
    }
}
