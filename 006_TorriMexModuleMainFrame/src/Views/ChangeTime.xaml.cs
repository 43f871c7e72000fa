/*
 * Code-behind for the WPF window that the summary names. It implements IWindow and adds nothing
 * beyond loading its layout.
 */
#region using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using TorriMex.Common;

using Microsoft.Practices.Prism.Regions;

using TorriMex.Module.User;



using Sysania.Device;

#endregion

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// 信道路由-设备同步时间
    /// </summary>
    public partial class ChangeTime : Window, Common.Dialog.IWindow
    {
        public ChangeTime()
        {
            // Must run before any named XAML control is touched, because those fields are assigned
            // during this call.
            InitializeComponent();
        }
    }
}
