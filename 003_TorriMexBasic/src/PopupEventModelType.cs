using System.Collections.Concurrent;
using System.ComponentModel;

namespace TorriMex.Basic
{
    /// <summary>
    /// 弹窗事件类型
    /// </summary>
    public enum PopupEventModelType
    {
        /// <summary>
        /// 普通消息
        /// </summary>
        [Description("普通消息")]
        ordinary = 0,

        [Description("普通消息")]
        NormalInfo = ordinary,

        /// <summary>
        /// 中心验证消息处理
        /// </summary>
        [Description("中心验证消息处理")]
        centerForValidation = 1,

        [Description("中心验证消息处理")]
        CenterConfirmation_OpenDoor = centerForValidation,

        /// <summary>
        /// 设备状态同步
        /// </summary>
        [Description("设备状态同步")]
        DeviceStatusSyn = 2,

        /// <summary>
        /// 权限下发第一次发送信息
        /// </summary>
        [Description("权限下发第一次发送信息")]
        PriSendProgressbarFirstMsg = 12,

        /// <summary>
        /// 权限下发进度条
        /// </summary>
        [Description("权限下发进度条")]
        PriSendProgressbarMsg = 3,

        /// <summary>
        /// 权限下发当前进度
        /// </summary>
        [Description("权限下发当前进度")]
        PriSendCurrentProgress = 4,

        [Description("行长报警")]
        DirectorAlarm = 5,

        [Description("行长请求维修")]
        DirectorRequestFix = 6,

        /// <summary>
        /// 失败异常消息
        /// </summary>
        [Description("失败异常消息")]
        failure = 500,

        /// <summary>
        /// 远程指纹录入第一个消息
        /// </summary>
        [Description("远程指纹录入第一个消息")]
        finger_input_first = 100,

        /// <summary>
        /// 进度条弹窗
        /// </summary>
        [Description("进度条弹窗")]
        progressbar_popup = 99,

        /// <summary>
        /// 进度条最大值
        /// </summary>
        [Description("进度条最大值")]
        progressbar_max_value = 101,

        /// <summary>
        /// 进度条当前值
        /// </summary>
        [Description("进度条当前值")]
        progressbar_rateof_current = 102,

        /// <summary>
        /// 进度条补偿值
        /// </summary>
        [Description("进度条补偿值")]
        progressbar_offset_value = 103,

        /// <summary>
        /// 进度条完成
        /// </summary>
        [Description("进度条完成")]
        progressbar_finished = 1999,
    }
}
