/*
 * Message kinds exchanged with the server, stored in one byte and each tagged with a Description.
 * Several names are aliases for the same number, and every alias carries the same Description text
 * as the member it equals, so looking up the text by value gives the same result whichever name
 * the runtime reports. LoginRequest, SQLWithNoReceipt, SQLWithReceipt and NonSqlControlCmd are the
 * kinds SQLFireBird queues and waits on.
 */
using System.ComponentModel;
namespace TorriMex.Basic
{
    /// <summary>
    /// The byte base limits members to 0..255; Enum.IsDefined is true for an alias's number exactly
    /// as for its primary member.
    /// </summary>
    public enum SysaniaMessageType : byte
    {
        [System.ComponentModel.Description("初始类型")]    Default = 0,
        [System.ComponentModel.Description("设备树")]    RefreshRegionTree = 1,
        [System.ComponentModel.Description("事件")]    RefreshEvent = 2,
        [System.ComponentModel.Description("确认事件")]    ConfrimEvent = 3,
        [System.ComponentModel.Description("删除控制器")]    DeleteDevice = 4,
        [System.ComponentModel.Description("服务器事件")]    ServerMessage = 5,
        [System.ComponentModel.Description("中心验证")]    CenterConfirm = 6,
        [System.ComponentModel.Description("新辰事件")]    MilaNixEvent = 7,
        [System.ComponentModel.Description("新辰状态")]    MilaNixStatus = 8,
        [System.ComponentModel.Description("请求登录")]    LoginRequest = 9,
        [System.ComponentModel.Description("请求操作")]    SQLWithNoReceipt = 10,
        [System.ComponentModel.Description("请求查询")]    SQLWithReceipt = 11,
        [System.ComponentModel.Description("弹窗事件")]    PopupEvent = 12,
        [System.ComponentModel.Description("非SQL请求")]    NonSqlControlCmd = 59,
        [System.ComponentModel.Description("服务端业务消息")]    SysaniaServerMsg=61,
        [System.ComponentModel.Description("通用进度条消息")]    ProgressbarMsg=99,
        /// <summary>
        /// Each name from here reuses an earlier number, so a switch cannot list an alias and its
        /// target as separate cases.
        /// </summary>
        [System.ComponentModel.Description("设备树")]    handleDevice = RefreshRegionTree,
        [System.ComponentModel.Description("设备树")]    TYPE_Respond_GetTree = RefreshRegionTree,
        [System.ComponentModel.Description("设备树")]    UpdateControllerTreeNodeData = RefreshRegionTree,
        [System.ComponentModel.Description("事件")]    handleEvent = RefreshEvent,
        [System.ComponentModel.Description("确认事件")]    ConfirmEvents = ConfrimEvent,
        [System.ComponentModel.Description("删除控制器")]    deleteDevice = DeleteDevice,
        [System.ComponentModel.Description("删除控制器")]    TYPE_Respond_DeleteDevice = DeleteDevice,
        [System.ComponentModel.Description("中心验证")]    centerConfirm = CenterConfirm,
        [System.ComponentModel.Description("弹窗事件")]    popupEvent = PopupEvent,
        [System.ComponentModel.Description("服务端业务消息")]    deviceRealStauts = SysaniaServerMsg,
        [System.ComponentModel.Description("服务端业务消息")]    TYPE_CTL_GUN_DEMO = SysaniaServerMsg,
        [System.ComponentModel.Description("通用进度条消息")]    ReturnGateLog = ProgressbarMsg,
        /// <summary>
        /// Numbering resumes at 13 after the aliases; new kinds must avoid 0-27, 59, 61 and 99
        /// unless meant as aliases.
        /// </summary>
        [System.ComponentModel.Description("刷新门禁")]    refreshAccessDoor = 13,
        [System.ComponentModel.Description("新增设备")]    TYPE_Respond_ADD = 14,
        [System.ComponentModel.Description("设备版本")]    ReturnDeviceVersion = 15,
        [System.ComponentModel.Description("保存设备权限")]    SaveDevicePrivilege = 16,
        [System.ComponentModel.Description("上传命令结果")]    UploadCmdResult = 17,
        [System.ComponentModel.Description("下发平台命令")]    SandPlatformCmd = 18,
        [System.ComponentModel.Description("平台命令弹窗")]    SandPlatformCmdWindows = 19,
        [System.ComponentModel.Description("采集事件总数")]    CollectEventTotalCount = 20,
        [System.ComponentModel.Description("采集事件信息")]    CollectEventInfo = 21,
        [System.ComponentModel.Description("系统消息")]    系统消息 = 22,
        [System.ComponentModel.Description("控制命令")]    ControlCmd = 23,
        [System.ComponentModel.Description("3G设备弹窗")]    Device3GPopEvent = 24,
        [System.ComponentModel.Description("推送消息")]    pushMessage = 25,
        [System.ComponentModel.Description("自定义数据")]    SysaNiaSelfDefineData = 26,
        [System.ComponentModel.Description("进度包")]    进度包 = 27,
    }
}
