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
        /// <summary> 远程紧急开 </summary>
        [Description("远程紧急开")]
        EmergencyOpen = 34,
        /// <summary> 远程紧急关</summary>
        [Description("远程紧急关")]
        EmergencyClose = 35,
        /// <summary> 远程紧急复位</summary>
        [Description("远程紧急复位")]
        EmergencyReset = 36,
        /// <summary> 请求上传指纹 </summary>
        [Description("请求上传指纹")]
        RequestToUploadFingerprint = 24,
        /// <summary> 下发指纹 </summary>
        [Description("指纹下发")]
        IssuedByTheFingerprint = 26,
        /// <summary> 下发个人权限 </summary>
        [Description("下发个人权限")]
        SendPri = 3,
        /// <summary> 校验设备权限 </summary>
        [Description("校验设备权限")]
        VeriyPri = 2,
        /// <summary> 同步设备指纹 </summary>
        [Description("同步设备指纹")]
        SyncDevFGCmd = 0x5000 | 0x0018,//20504
        /// <summary> 同步设备事件 </summary>
        [Description("同步设备事件")]
        SyncDevEventsCmd = 0x5000 | 0x0006,//20486
        /// <summary> 上传设备版本信息 </summary>
        [Description("上传设备版本信息")]
        UploadDevVersion = 0x5000 | 0x000d,//20493
    }
}
