/*
 * ShowCenterConfirmView_old window implementing IWindow; unlike ShowCenterConfirmView it has no
 * double-click handler, only the XAML-loading constructor.
 */
using System.Windows;
using TorriMex.Common.Dialog;


namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// ShowCenterConfirmView_old.xaml 的交互逻辑
    /// </summary>
    public partial class ShowCenterConfirmView_old : Window, IWindow
    {
        public ShowCenterConfirmView_old()
        {
            InitializeComponent();
        }
    }
}
