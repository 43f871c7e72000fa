using System.ComponentModel;

namespace TorriMex.Module.MainFrame.ViewModels
{
  /// <summary>
  /// 查询类型
  /// </summary>
  public enum InqueryType
  {
    /// <summary>
    /// None is value 0, the default for an unset field. Inserting members shifts every later
    /// numeric value.
    /// </summary>
    None,
    /// <summary>
    /// 事件
    /// </summary>
    [Description("事件")]
    Event,
    /// <summary>
    /// 指令
    /// </summary>
    [Description("指令")]
    Cmd,
    /// <summary>
    /// 处理人员
    /// </summary>
    [Description("处理人员")]
    Employee,
    /// <summary>
    /// 系统
    /// </summary>
    [Description("系统")]
    System,
    /// <summary>
    /// 事件统计
    /// </summary>
    [Description("事件统计")]
    EventStatistics,
    /// <summary>
    /// 异常记录
    /// </summary>
    [Description("异常记录")]
    ExceptionRecord,

  }
}
