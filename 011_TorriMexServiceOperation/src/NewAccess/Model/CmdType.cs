using System.ComponentModel;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    /// <summary>
    /// The three sync and upload commands are 0x5000 ORed with a low command number; for example
    /// 0x5000 | 0x0018 = 20504.
    /// </summary>
    public enum CmdType
    {
        /// <summary> 所有命令 </summary>
        [Description("所有命令")]
        ALLNewAccessCmd = -1,
        /// <summary> 远程开门 </summary>
        [Description("远程开门")]
        OPEN = 33,
        [Description("远程开门")]
        远程开门 = OPEN,
        /// <summary> 远程紧急开 </summary>
        [Description("远程紧急开")]
        EmergencyOpen = 34,
        [Description("远程紧急开")]
        紧急开门 = EmergencyOpen,
        /// <summary> 远程紧急关</summary>
        [Description("远程紧急关")]
        EmergencyClose = 35,
        [Description("远程紧急关")]
        紧急关门 = EmergencyClose,
        /// <summary> 远程紧急复位</summary>
        [Description("远程紧急复位")]
        EmergencyReset = 36,
        [Description("远程紧急复位")]
        紧急复位 = EmergencyReset,
        /// <summary> 中心确认 </summary>
        [Description("中心确认")]
        CenterConfirmation = 37,
        /// <summary> 删除设备权限 </summary>
        [Description("删除设备权限")]
        NEW_ACCESS_DELETE_DEVICE_PRIVILEGE = 38,
        /// <summary> 请求上传指纹 </summary>
        [Description("请求上传指纹")]
        RequestToUploadFingerprint = 24,
        /// <summary> 下发指纹 </summary>
        [Description("指纹下发")]
        IssuedByTheFingerprint = 26,
        /// <summary> 下发个人权限 </summary>
        [Description("下发个人权限")]
        SendPri = 3,
        [Description("下发个人权限")]
        下发个人权限 = SendPri,
        /// <summary> 校验设备权限 </summary>
        [Description("校验设备权限")]
        VeriyPri = 2,
        /// <summary> 同步设备指纹 </summary>
        [Description("同步设备指纹")]
        SyncDevFGCmd = 0x5000 | 0x0018,//20504
        [Description("同步设备指纹")]
        NEW_ACCESS_SYNCHRONIZE_FP_INFO = SyncDevFGCmd,
        /// <summary> 同步设备事件 </summary>
        [Description("同步设备事件")]
        SyncDevEventsCmd = 0x5000 | 0x0006,//20486
        [Description("同步设备事件")]
        NEW_ACCESS_SYNCHRONIZE_SWIPE_RECORD = SyncDevEventsCmd,
        /// <summary> 上传设备版本信息 </summary>
        [Description("上传设备版本信息")]
        UploadDevVersion = 0x5000 | 0x000d,//20493
        [Description("上传设备版本信息")]
        NEW_ACCESS_UPDATE_DEVICE_VERSION = UploadDevVersion,
    }
}
