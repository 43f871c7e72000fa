using System.ComponentModel;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// These values are an internal status scale, not device protocol codes; Idel is spelled that
    /// way in the name.
    /// </summary>
    public enum DeviceCurrentStatus
    {
        /// <summary> 上线 </summary>
        [Description("上线")]
        On_Line = 0,
        [Description("上线")]
        Online = On_Line,
        [Description("上线")]
        在线 = On_Line,

        /// <summary> 下线 </summary>
        [Description("下线")]
        Off_Line = 1,
        [Description("下线")]
        DeviceOffline = Off_Line,
        [Description("下线")]
        DISCONNECTED = Off_Line,
        [Description("下线")]
        离线 = Off_Line,
        [Description("下线")]
        FAULT = Off_Line,

        /// <summary> 有重要事件 </summary>
        [Description("有重要事件")]
        HaveImportantEvent = 2,
        [Description("有重要事件")]
        DeviceImportant = HaveImportantEvent,
        [Description("有重要事件")]
        重要报警 = HaveImportantEvent,

        /// <summary> 有紧急事件 </summary>
        [Description("有紧急事件")]
        HaveEmergencyEvent = 3,
        [Description("有紧急事件")]
        DeviceDangerous = HaveEmergencyEvent,
        [Description("有紧急事件")]
        紧急报警 = HaveEmergencyEvent,
        [Description("有紧急事件")]
        ALARM = HaveEmergencyEvent,

        /// <summary> 空闲 </summary>
        [Description("空闲")]
        Idel = 4,
        [Description("空闲")]
        Normal = Idel,
        [Description("空闲")]
        正常 = Idel,

        /// <summary> 使用中 </summary>
        [Description("使用中")]
        Busy = 5,
        [Description("使用中")]
        DeviceUsing = Busy,

        /// <summary> 自检 </summary>
        [Description("自检")]
        SELFCHECK = 6,
        /// <summary> 升级中 </summary>
        [Description("升级中")]
        UPDATING = 7,
        /// <summary> 设防 </summary>
        [Description("设防")]
        Fortify = 8,
        /// <summary> 撤防 </summary>
        [Description("撤防")]
        WithDraw = 9,
        /// <summary> 舱门已开 </summary>
        [Description("舱门已开")]
        CabinHaveOpen = 10,
        /// <summary> 舱门已关 </summary>
        [Description("舱门已关")]
        CabinHaveClose = 11,
    }

    /// <summary>
    /// Values are not in numeric order; CabinController is 0 and SystemInfo is -1, so zero is a
    /// real device type rather than "unset".
    /// </summary>
    public enum DeviceType
    {
        /// <summary> 联网控制器 </summary>
        [Description("联网控制器")]
        AccessController = 0x01,
        [Description("联网控制器")]
        DEV_Access = AccessController,

        /// <summary> 新联网控制器 </summary>
        [Description("新联网控制器")]
        NewAccessSystem = 0x02,
        [Description("新联网控制器")]
        DEV_NewAccess = NewAccessSystem,
        [Description("新联网控制器")]
        newAccess = NewAccessSystem,

        /// <summary> 系统信息 </summary>
        [Description("系统信息")]
        SystemInfo = -1,
        /// <summary> 防护舱控制器 </summary>
        [Description("防护舱控制器")]
        CabinController = 0x00,
        [Description("防护舱控制器")]
        DEV_Cabin = CabinController,
        /// <summary> 新辰防护舱控制器 </summary>
        [Description("新辰防护舱控制器")]
        MilaNixCabinController = 0x10,
        [Description("新辰防护舱控制器")]
        DEV_MilaNixCabin = MilaNixCabinController,
        /// <summary> 浩云防护舱控制器 </summary>
        [Description("浩云防护舱控制器")]
        HYCabinController = 0x11,
        [Description("浩云防护舱控制器")]
        HYCabinDevice = HYCabinController,
        [Description("浩云防护舱控制器")]
        HYCabinet = HYCabinController,
        /// <summary> 研客防护舱控制器 </summary>
        [Description("研客防护舱控制器")]
        YKCabinController = 0x12,
        [Description("研客防护舱控制器")]
        YKCabinDevice = YKCabinController,
        [Description("研客防护舱控制器")]
        YKCabinet = YKCabinController
    }

    /// <summary>
    /// Only a subset of DeviceType is listed here, with the same numbers, so a value can be cast
    /// between the two enums.
    /// </summary>
    public enum DeviceTypeShow
    {
        /// <summary> 新联网控制器 </summary>
        [Description("新联网控制器")]
        NewAccessSystem = 0x02,
        [Description("新联网控制器")]
        NewAccess = NewAccessSystem,
        /// <summary> 浩云防护舱控制器 </summary>
        [Description("浩云防护舱控制器")]
        HYCabinController = 0x11,
        [Description("浩云防护舱控制器")]
        HYCabinDevice = HYCabinController,
        [Description("浩云防护舱控制器")]
        HYDT = HYCabinController,
        /// <summary> 研客防护舱控制器 </summary>
        [Description("研客防护舱控制器")]
        YKCabinController = 0x12,
        [Description("研客防护舱控制器")]
        YKCabin = YKCabinController
    }

    /// <summary>
    /// The values are 0 and 1, so a default of zero selects CAN bus control.
    /// </summary>
    public enum DeviceCommunicationModeType
    {
        /// <summary> CAN总线控制 </summary>
        [Description("CAN总线控制")]
        CanControl = 0,
        /// <summary> 联动总线控制 </summary>
        [Description("联动总线控制")]
        LianDongControl = 1
    }

    /// <summary> 设备内部操作类型 </summary>
    public enum OperationType
    {
        /// <summary> 门 </summary>
        [Description("门")]
        Door = 1,
        [Description("门")]
        doorController = Door,
        /// <summary> 照明灯 </summary>
        [Description("照明灯")]
        LED = 2,
        [Description("照明灯")]
        ledController = LED,
        /// <summary> 排风扇 </summary>
        [Description("排风扇")]
        Fan = 3,
        [Description("排风扇")]
        airController = Fan,
        /// <summary> 广告灯 </summary>
        [Description("广告灯")]
        AD = 4,
        [Description("广告灯")]
        adController = AD,
        /// <summary> 声音 </summary>
        [Description("声音")]
        Voice = 5
    }

    /// <summary> 门类型 </summary>
    public enum DoorType
    {
        /// <summary> 禁用 </summary>
        [Description("禁用")]
        Disable = 0,
        [Description("禁用")]
        none = Disable,
        [Description("禁用")]
        Secondhand = Disable,
        [Description("禁用")]
        NoExist = Disable,
        [Description("禁用")]
        NoUse = Disable,
        /// <summary> 加钞间门1 </summary>
        [Description("加钞间门1")]
        CashLocker = 1,
        [Description("加钞间门1")]
        cashlocker = CashLocker,
        /// <summary> A门进方向 </summary>
        [Description("A门进方向")]
        Ain = 2,
        [Description("A门进方向")]
        Abnormal = Ain,
        [Description("A门进方向")]
        commonDoor1 = Ain,
        /// <summary> A门出方向 </summary>
        [Description("A门出方向")]
        Aout = 3,
        [Description("A门出方向")]
        Negative = Aout,
        [Description("A门出方向")]
        commonDoor2 = Aout,
        /// <summary> B门进方向 </summary>
        [Description("B门进方向")]
        Bin = 4,
        [Description("B门进方向")]
        Positive = Bin,
        [Description("B门进方向")]
        commonDoor3 = Bin,
        /// <summary> B门出方向 </summary>
        [Description("B门出方向")]
        Bout = 5,
        [Description("B门出方向")]
        ManuOut = Bout,
        [Description("B门出方向")]
        commonDoor4 = Bout,
        /// <summary> C门进方向 </summary>
        [Description("C门进方向")]
        Cin = 6,
        [Description("C门进方向")]
        StoreIn = Cin,
        [Description("C门进方向")]
        commonDoor5 = Cin,
        /// <summary> C门出方向 </summary>
        [Description("C门出方向")]
        Cout = 7,
        [Description("C门出方向")]
        StoreOut = Cout,
        [Description("C门出方向")]
        commonDoor6 = Cout,
        /// <summary> D门进方向 </summary>
        [Description("D门进方向")]
        Din = 8,
        [Description("D门进方向")]
        CoinIn = Din,
        [Description("D门进方向")]
        commonDoor7 = Din,
        /// <summary> D门出方向 </summary>
        [Description("D门出方向")]
        Dout = 9,
        [Description("D门出方向")]
        CoinOut = Dout,
        [Description("D门出方向")]
        commonDoor8 = Dout,
        /// <summary> 加钞间门3 </summary>
        [Description("加钞间门3")]
        SmartLocker = 10,
        [Description("加钞间门3")]
        smartLocker = SmartLocker,
        /// <summary> A卷帘门 </summary>
        [Description("A卷帘门")]
        JLMLockerA = 11,
        [Description("A卷帘门")]
        JLMLokcerA = JLMLockerA,
        [Description("A卷帘门")]
        door_A = JLMLockerA,
        /// <summary> B卷帘门 </summary>
        [Description("B卷帘门")]
        JLMLockerB = 12,
        [Description("B卷帘门")]
        JLMLokcerB = JLMLockerB,
        [Description("B卷帘门")]
        door_B = JLMLockerB,
        /// <summary> C卷帘门 </summary>
        [Description("C卷帘门")]
        JLMLockerC = 13,
        [Description("C卷帘门")]
        JLMLokcerC = JLMLockerC,
        [Description("C卷帘门")]
        door_C = JLMLockerC,
        /// <summary> D卷帘门 </summary>
        [Description("D卷帘门")]
        JLMLockerD = 14,
        [Description("D卷帘门")]
        JLMLokcerD = JLMLockerD,
        [Description("D卷帘门")]
        door_D = JLMLockerD,
        /// <summary> 加钞间门2 </summary>
        [Description("加钞间门2")]
        SmartIC = 15,
        [Description("加钞间门2")]
        smartIC = SmartIC,
        [Description("加钞间门2")]
        ICCard = SmartIC,
        /// <summary> 离开报警 </summary>
        [Description("离开报警")]
        LeaveAlarm = 16,
        /// <summary> 维护模式 </summary>
        [Description("维护模式")]
        MaintenanceMode = 17,
        /// <summary> 组合进 </summary>
        [Description("组合进")]
        GroupEnter = 18,
        /// <summary> 组合出 </summary>
        [Description("组合出")]
        GroupExit = 19,
        /// <summary> 两门进方向 </summary>
        [Description("两门进方向")]
        TwoIn = 20,
        /// <summary> 两门出方向 </summary>
        [Description("两门出方向")]
        TwoOut = 21,
        /// <summary> 三门进方向 </summary>
        [Description("三门进方向")]
        ThreeIn = 22,
        /// <summary> 三门出方向 </summary>
        [Description("三门出方向")]
        ThreeOut = 23,
        /// <summary> 双向进出 </summary>
        [Description("双向进出")]
        doubleInOut = 24
    }

    /// <summary> 防尾随系统选择 </summary>
    public enum TailgateSystem
    {
        /// <summary> 禁用 </summary>
        [Description("禁用")]
        Disable = 0,
        [Description("禁用")]
        None = Disable,
        [Description("禁用")]
        DisableTailgate = Disable,
        [Description("禁用")]
        untail = Disable,
        /// <summary> 两联动防尾随系统 </summary>
        [Description("两联动防尾随系统")]
        TwoTailgate = 0x01,
        [Description("两联动防尾随系统")]
        Two = TwoTailgate,
        [Description("两联动防尾随系统")]
        TwoTailgateOneFinger = TwoTailgate,
        [Description("两联动防尾随系统")]
        typeTwo = TwoTailgate,
        [Description("两联动防尾随系统")]
        两道门 = TwoTailgate,
        /// <summary> 三联动防尾随系统 </summary>
        [Description("三联动防尾随系统")]
        ThreeTailgate = 0x02,
        [Description("三联动防尾随系统")]
        Three = ThreeTailgate,
        [Description("三联动防尾随系统")]
        ThreeTailgateOneFinger = ThreeTailgate,
        [Description("三联动防尾随系统")]
        typeThree = ThreeTailgate,
        ///<summary> 四联动防尾随系统 </summary>
        [Description("四联动防尾随系统")]
        FourTailgate = 0x03,
        [Description("四联动防尾随系统")]
        Four = FourTailgate,
        [Description("四联动防尾随系统")]
        FourTailgateOneFinger = FourTailgate,
        [Description("四联动防尾随系统")]
        typeFour = FourTailgate,
        /// <summary> 防盗门 </summary>
        [Description("防盗门")]
        Anti_Theft = 0x04
    }

    /// <summary> 操作类型 </summary>
    public enum Operation
    {
        /// <summary> 开 </summary>
        [Description("开")]
        Open = 1,
        /// <summary> 关 </summary>
        [Description("关")]
        Close = 2,
        /// <summary> 自动控制 </summary>
        [Description("自动控制")]
        Auto = 3
    }

    /// <summary> 组合类型 </summary>
    public enum GroupType
    {
        /// <summary> 固定组合 </summary>
        [Description("固定组合")]
        Group = 0x00,
        /// <summary> N+1组合 </summary>
        [Description("N+1组合")]
        NCombo = 0x01,
        /// <summary> 任意组合 </summary>
        [Description("任意组合")]
        NGroup = 0x02
    }

    /// <summary>
    /// None is 0 and marks the absence of a pending request.
    /// </summary>
    public enum AccessRequestType
    {
        None = 0,
        /// <summary> 回读 </summary>
        ReadingBack = 1,
        /// <summary> 远程发卡 </summary>
        RemoteRecordCard = 2,
        /// <summary> 下载时间组 </summary>
        DownLoadTimeGroup = 3,
        /// <summary> 下载数据</summary>
        DownLoadData=4,
        /// <summary> 数据复制 </summary>
        CopyData=5
    }

    /// <summary>
    /// Values line up with CabinDataType (1 to 4), one request kind per data kind.
    /// </summary>
    public enum CabinRequestType
    {
        // 上传语音文件
        UploadVoice = 1,
        Voice = UploadVoice,
        // 上传新版语音文件
        UploadNewVoice = 2,
        // 上传新版固件
        UpgradeFirmware = 3,
        FW = UpgradeFirmware,
        // 上传LED灯
        SetingLed = 4,
        LED = SetingLed
    }

    /// <summary>
    /// Zero means no reader is attached.
    /// </summary>
    public enum AccessIOType
    {
        /// <summary> 无 </summary>
        None = 0,
        none = None,
        /// <summary> WG26 </summary>
        WG = 1,
        first = WG,
        /// <summary> IC </summary>
        IC = 2,
        second = IC,
        /// <summary> 嵌入式IC </summary>
        EmbededIC = 3,
        third = EmbededIC,
        /// <summary> 嵌入式指纹 </summary>
        EmbededFinger = 4,
        fourth = EmbededFinger,
        /// <summary> 外部指纹 </summary>
        Finger = 5,
        fifth = Finger,
        /// <summary> 3合1 </summary>
        ThreeInOne = 6,
        sixth = ThreeInOne
    }
}
