using System.ComponentModel;
namespace TorriMex.Basic
{
    /// <summary>
    /// Byte-backed, so every value must lie between 0 and 255; the numbers are matched against
    /// reply types in sendSignal.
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
    }
}
