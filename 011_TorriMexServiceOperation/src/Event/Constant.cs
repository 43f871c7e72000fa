using System.ComponentModel;

namespace TorriMex.ServiceOperation.Event
{
    /// <summary>
    /// These values match the DeviceType numbers for the same sources (0x00, 0x01, -1).
    /// </summary>
    public enum EventSource
    { 
        /// <summary> 联网控制器 </summary>
        [Description("联网控制器")]
        AccessController = 0x01,

        /// <summary> 系统信息 </summary>
        [Description("系统信息")]
        SystemInfo = -1,
        /// <summary> 防护舱控制器 </summary>
        [Description("防护舱控制器")]
        CabinController = 0x00,
    }

    /// <summary> 事件等级 </summary>
    public enum EventLevel
    {
        /// <summary> 一般事件 </summary>
        [Description("一般事件")]
        GeneralEvent = 2,
        [Description("一般事件")]
        Warning = GeneralEvent,
        /// <summary> 重要事件 </summary>
        [Description("重要事件")]
        ImportantEvent = 1,
        [Description("重要事件")]
        Important = ImportantEvent,
        /// <summary> 紧急事件 </summary>
        [Description("紧急事件")]
        EmergencyEvent = 0,
        [Description("紧急事件")]
        Emergency = EmergencyEvent,
        /// <summary> 所有事件 </summary>
        [Description("所有事件")]
        All = -1
    }
}
