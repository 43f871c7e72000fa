/*
 * Ranks a region's status from 0 to 3. NORMAL and DEFAULT share None's value, and EMERGENCY and
 * Emergency share HaveEmergencyEvent's, so ToString on those values may return either name.
 */
using System.ComponentModel;

namespace TorriMex.ServiceOperation.Region
{
    public enum RegionCurrentStatus
    {
        /// <summary> 正常 </summary>
        [Description("正常")]
        None = 0,
        [Description("正常")]
        NORMAL = None,
        [Description("正常")]
        DEFAULT = None,
        /// <summary> 有重要事件 </summary>
        [Description("有重要事件")]
        HaveImportantEvent = 1,
        /// <summary> 有紧急事件 </summary>
        [Description("有紧急事件")]
        HaveEmergencyEvent = 2,
        [Description("有紧急事件")]
        EMERGENCY = HaveEmergencyEvent,
        [Description("有紧急事件")]
        Emergency = HaveEmergencyEvent,
        /// <summary> 有故障 </summary>
        [Description("有故障")]
        FAULT = 3
    }
}
