/*
 * States a SIP call session can be in, listed from setup to disposal.
 */
namespace TorriMex.Module.MainFrame.ViewModels
{
  /// <summary>
  /// 会话状态
  /// </summary>
  public enum SIP_CallState
  {
    Calling,
    Incoming,
    Active,
    Terminating,
    Terminated,
    Disposed,
  }
}
