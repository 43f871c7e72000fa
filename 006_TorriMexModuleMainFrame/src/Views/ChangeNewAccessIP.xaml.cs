/*
 * Code-behind for a WPF window implementing IWindow, with no members beyond a constructor.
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
    /// 更改新联网IP地址窗口
    /// </summary>
    public partial class ChangeNewAccessIP : Window, Common.Dialog.IWindow
    {
        public ChangeNewAccessIP()
        {
            // Builds the controls declared in the paired XAML. The window has no other setup here.
            InitializeComponent();
        }
    }
}
