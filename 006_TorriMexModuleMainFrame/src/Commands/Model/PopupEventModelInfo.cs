using DalsaVo;
using TorriMex.Basic;
using System.Data;

namespace TorriMex.Module.MainFrame.Commands.Model
{
  /// <summary>
  /// Carries one pop-up alert. countDownMillisecond stays -1 unless a caller sets it, so -1 means
  /// no countdown was given.
  /// </summary>
  public class PopupEventModelInfo : IFillData
  {
    /// <summary>
    /// 事件类型字符串
    /// </summary>
    public string eventStr { get; set; }
    /// <summary>
    /// 事件详情
    /// </summary>
    public string eventDetail { get; set; }
    /// <summary>
    /// 警告显示类型
    /// </summary>
    public PopupEventModelType msgType { get; set; }
    /// <summary>
    /// 警告唯一ID
    /// </summary>
    public string msgUniqueID { get; set; }
    /// <summary>
    /// 操作恢复倒计时 毫秒
    /// </summary>
    public int countDownMillisecond { get; set; } = -1;
    /// <summary>
    /// 所属隧道ID
    /// </summary>
    public string tunnelID { get; set; }

    /// <summary>
    /// Left empty, so filling from a DataRow changes no property.
    /// </summary>
    public void fillData(DataRow row)
    {
    }
  }
}
