/*
 * Code-behind for a WPF window that implements the common dialog IWindow interface and holds no
 * logic beyond loading its XAML layout.
 */
#region using

using System.Windows;
using System.Windows.Controls;

using TorriMex.Common;
using TorriMex.Common.Dialog;

using Microsoft.Practices.Prism.Regions;

using TorriMex.Module.User;




#endregion

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// 更改区域树别名窗口
    /// </summary>
    public partial class ChangeName : Window, Common.Dialog.IWindow
    {
        public ChangeName()
        {
            InitializeComponent();
        }
    }

}
