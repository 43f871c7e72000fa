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
    Event,
    /// <summary>
    /// 指令
    /// </summary>
    Cmd,
    /// <summary>
    /// 处理人员
    /// </summary>
    Employee,
    /// <summary>
    /// 系统
    /// </summary>
    System,
    /// <summary>
    /// 事件统计
    /// </summary>
    EventStatistics,
    /// <summary>
    /// 异常记录
    /// </summary>
    ExceptionRecord,

  }
}
