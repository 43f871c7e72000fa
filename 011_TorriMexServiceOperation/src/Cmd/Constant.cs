using System.ComponentModel;

namespace TorriMex.ServiceOperation.Cmd
{
    /// <summary>
    /// AllCmd is -1 and sits outside the wire range; it is a filter value for "any command", not a
    /// command code. AccessOutputCmd jumps to 0x08.
    /// </summary>
    public enum CmdType
    {
        /// <summary> 全部命令 </summary>
        [Description("全部命令")]
        AllCmd = -1,
        /// <summary> 参数设置命令 </summary>
        [Description("参数设置命令")]
        ParameterCmd = 0x00,
        [Description("参数设置命令")]
        CaSet = ParameterCmd,
        /// <summary> 输出控制命令 </summary>
        [Description("输出控制命令")]
        OutputCmd = 0x01,
        /// <summary> 远程控制命令 </summary>
        [Description("远程控制命令")]
        RemoteCmd = 0x02,
        [Description("远程控制命令")]
        Basic = RemoteCmd,
        [Description("远程控制命令")]
        SetDeviceParam = RemoteCmd,
        [Description("远程控制命令")]
        Remote_Control = RemoteCmd,
        [Description("远程控制命令")]
        executeLock = RemoteCmd,
        [Description("远程控制命令")]
        LocalHostSpecial = RemoteCmd,
        [Description("远程控制命令")]
        CACtrl2 = RemoteCmd,
        [Description("远程控制命令")]
        CmdMode = RemoteCmd,
        [Description("远程控制命令")]
        OPERATOR = RemoteCmd,
        /// <summary> 输出口控制命令 </summary>
        [Description("输出口控制命令")]
        AccessOutputCmd = 0x08
    }

    /// <summary>
    /// Values are positions in the device operation menu; More opens further actions rather than
    /// issuing a command.
    /// </summary>
    public enum DeviceOperationType
    {
        /// <summary> 远程开门 </summary>
        [Description("远程开门")]
        OpenDoor = 0,
        /// <summary> 远程锁闭 </summary>
        [Description("远程锁闭")]
        CloseDoor = 1,
        /// <summary> 打开监控 </summary>
        [Description("打开监控")]
        OpenCamera = 2,
        /// <summary> 更多 </summary>
        [Description("更多操作")]
        More = 3,
        /// <summary> 联动控制 </summary>
        [Description("联动控制")]
        GangControl = 4
    }

    /// <summary>
    /// None has an empty Description, so anything that displays descriptions will show a blank
    /// entry for it.
    /// </summary>
    public enum NewAccessCmdType
    {
        /// <summary> 全部命令 </summary>
        [Description("全部命令")]
        AllCmd = -1,
        /// <summary>
        /// Zero means no command type, while AllCmd at -1 is the filter that matches every type.
        /// </summary>
        [Description("")]
        None = 0x00,
        /// <summary> 远程控制命令 </summary>
        [Description("远程控制命令")]
        RemoteCmd = 0x01,
        /// <summary> 权限下发命令 </summary>
        [Description("权限下发命令")]
        SendPriCmd = 0xA,
        /// <summary> 联动控制命令 </summary>
        [Description("联动控制命令")]
        LinkageCtrolCmd = 0xB,
        /// <summary> 复合命令 </summary>
        [Description("复合命令")]
        compoundCmd = 0x63
    }

    /// <summary>
    /// None is -1, outside the wire range, and marks "no remote action". Codes are not contiguous;
    /// 0x09 and 0x0A are unused and related groups sit at 0x20, 0x30, 0xA1, 0xD1 and 0xF0.
    /// NewAccessUnlock at 0xFF21 does not fit in one byte, unlike the other codes.
    /// </summary>
    public enum RemoteControlType
    {
        /// <summary>
        /// None has no Description attribute, so description lookups find nothing for it.
        /// </summary>
        None = -1,
        none = None,
        /// <summary> 远程开锁 </summary>
        [Description("远程开锁")]
        Unlock = 0x00,
        [Description("远程开锁")]
        OpenCabinDoor = Unlock,
        /// <summary> 远程停用 </summary>
        [Description("远程停用")]
        Stop = 0x01,
        /// <summary> 退出远程停用 </summary>
        [Description("退出远程停用")]
        ExitStop = 0x02,
        /// <summary> 输出口2有输出</summary>
        [Description("输出口2有输出")]
        Output2Open = 0x03,
        /// <summary> 输出口2无输出</summary>
        [Description("输出口2无输出")]
        Output2Close = 0x04,
        /// <summary> 远程持续开锁 </summary>
        [Description("远程持续开锁")]
        KeepOpen = 0x05,
        [Description("远程持续开锁")]
        DoorKeepOpen = KeepOpen,
        /// <summary> 退出远程持续开锁 </summary>
        [Description("退出远程持续开锁")]
        ExitKeepOpen = 0x06,
        /// <summary> 远程锁闭 </summary>
        [Description("远程锁闭")]
        Close = 0x07,
        [Description("远程锁闭")]
        CloseCabinDoor = Close,
        [Description("远程锁闭")]
        DoorKeepClose = Close,
        /// <summary> 退出远程锁闭 </summary>
        [Description("退出远程锁闭")]
        ExitClose = 0x08,
        /// <summary> 输出口3有输出 </summary>
        [Description("输出口3有输出")]
        Output3Open = 0x0B,
        /// <summary> 输出口3无输出 </summary>
        [Description("输出口3无输出")]
        Output3Close = 0x0C,
        /// <summary> 输出口4有输出 </summary>
        [Description("输出口4有输出")]
        Output4Open = 0x0D,
        /// <summary> 输出口4无输出 </summary>
        [Description("输出口4无输出")]
        Output4Close = 0x0e,
        /// <summary> 远程复位 </summary>
        [Description("远程复位")]
        Reset = 0x0f,
        /// <summary> 远程启动灭火装置 </summary>
        [Description("远程启动灭火装置")]
        OpenExtinguisher = 0x10,
        /// <summary> 防尾随远程开A锁</summary>
        [Description("防尾随远程开A锁")]
        OpenDoorA = 0x30,
        [Description("防尾随远程开A锁")]
        DoorAOpen = OpenDoorA,
        [Description("防尾随远程开A锁")]
        DoorAOpenOnly = OpenDoorA,
        [Description("防尾随远程开A锁")]
        CSUnlock = OpenDoorA,
        /// <summary> 防尾随远程开B锁 </summary>
        [Description("防尾随远程开B锁")]
        OpenDoorB = 0x31,
        /// <summary> 防尾随远程开C锁 </summary>
        [Description("防尾随远程开C锁")]
        OpenDoorC = 0x32,
        /// <summary> 防尾随远程开D锁 </summary>
        [Description("防尾随远程开D锁")]
        OpenDoorD = 0x33,
        /// <summary> 防尾随远程紧急开 </summary>
        [Description("防尾随远程紧急开")]
        TailEmergencyOpen = 0x34,
        [Description("防尾随远程紧急开")]
        CSOpen = TailEmergencyOpen,
        /// <summary> 防尾随远程紧急关 </summary>
        [Description("防尾随远程紧急关")]
        TailEmergencyClose = 0x35,
        [Description("防尾随远程紧急关")]
        CSClose = TailEmergencyClose,
        /// <summary> 防尾随远程复位 </summary>
        [Description("防尾随远程复位")]
        TailReset = 0x36,
        [Description("防尾随远程复位")]
        CSReset = TailReset,
        /// <summary> 加钞间门1远程开锁 </summary>
        [Description("加钞间门1远程开锁")]
        CashUnlock = 0xa1,
        /// <summary> 加钞间门1远程设防 </summary>
        [Description("加钞间门1远程设防")]
        CashProtectOn = 0xa2,
        /// <summary> 加钞间锁远程撤防 </summary>
        [Description("加钞间锁远程撤防")]
        CashProtectOff = 0xa3,
        /// <summary> 加钞间门1远程锁闭 </summary>
        [Description("加钞间门1远程锁闭")]
        CashClose=0xa4,
        /// <summary> 取消远程锁闭 </summary>
        [Description("取消远程锁闭")]
        ExitCashClose = 0xa5,
        /// <summary> 加钞间门3远程开锁</summary>
        [Description("加钞间门3远程开锁")]
        SmartUnlock = 0xd1,
        /// <summary> 卷帘门远程开门 </summary>
        [Description("卷帘门远程开门")]
        JLMOpen = 0x20,
        /// <summary> 卷帘门远程关门</summary>
        [Description("卷帘门远程关门")]
        JLMClose = 0x21,
        /// <summary> 卷帘门远程暂停</summary>
        [Description("卷帘门远程暂停")]
        JLMPause = 0x22,
        /// <summary> 加钞间门2远程开锁</summary>
        [Description("加钞间门2远程开锁")]
        SmartICUnlock = 0x37,
        [Description("加钞间门2远程开锁")]
        CS4Unlock = SmartICUnlock,
        /// <summary> 加钞间门2紧急开</summary>
        [Description("加钞间门2紧急开")]
        SmartICEmergencyOn = 0x38,
        [Description("加钞间门2紧急开")]
        CS4Open = SmartICEmergencyOn,
        /// <summary> 加钞间门2紧急关</summary>
        [Description("加钞间门2紧急关")]
        SmartICEmergencyOff = 0x39,
        [Description("加钞间门2紧急关")]
        CS4Close = SmartICEmergencyOff,
        /// <summary> 加钞间门2远程复位</summary>
        [Description("加钞间门2远程复位")]
        SmartICReset = 0x3A,
        [Description("加钞间门2远程复位")]
        CS4Reset = SmartICReset,
        [Description("防尾随远程开A锁并输出V1")]
        DoorAOpenAndV1 = 0x3B,
        /// <summary> IP对讲远程开门</summary>
        [Description("IP对讲远程开门")]
        IPCameraOpenDoor = 0xa9,

        /// <summary> 远程开锁 </summary>
        [Description("远程开锁")]
        MilaNixUnlock = 0xf0,
        [Description("远程开锁")]
        遥控开锁 = MilaNixUnlock,
        /// <summary> 远程锁闭 </summary>
        [Description("远程锁闭")]
        MilaNixClose = 0xf1,
        [Description("远程锁闭")]
        遥控关锁 = MilaNixClose,
        /// <summary> 远程复位 </summary>
        [Description("远程复位")]
        MilaNixReset = 0xf2,
        [Description("远程复位")]
        重置控制器 = MilaNixReset,
        /// <summary> 同步时间 </summary>
        [Description("同步时间")]
        MilaNixSyncTime = 0xf3,
        /// <summary> 获取状态 </summary>
        [Description("获取状态")]
        MilaNixGetStatus = 0xf4,
        [Description("获取状态")]
        获取事件总数 = MilaNixGetStatus,
        /// <summary> 获取事件 </summary>
        [Description("获取事件")]
        MilaNixGetEventList = 0xf5,
        [Description("获取事件")]
        收取事件 = MilaNixGetEventList,

        /// <summary> 新门禁远程开锁指令 </summary>
        [Description("新门禁远程开锁指令")]
        NewAccessUnlock = 0xff21,
        [Description("新门禁远程开锁指令")]
        OpenDoor = NewAccessUnlock,
    }

    /// <summary>
    /// Values are bit flags (1, 2, 4), so outputs can be combined with OR; for example 0x01 | 0x04
    /// = 0x05 turns on outputs 1 and 3. 0x00 turns all outputs off.
    /// </summary>
    public enum RemoteOutPutControlType
    {
        /// <summary> 输出口控制关 </summary>
        [Description("输出口控制关")]
        OutputControlOff = 0x00,
        [Description("输出口控制关")]
        CashClearingEvent = OutputControlOff,
        /// <summary> 输出口控制1开 </summary>
        [Description("输出口控制1开")]
        OutPutControl1 = 0x01,
        /// <summary> 输出口控制2开 </summary>
        [Description("输出口控制2开")]
        OutputControl2 = 0x02,
        /// <summary> 输出口控制3开 </summary>
        [Description("输出口控制3开")]
        OutputControl3 = 0x04,
    }
}
