/*
 * Code-behind for a XAML-defined window that implements IWindow, so it can be passed wherever that
 * interface is expected.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.MainFrame.Commands.Views
{
    /// <summary>
    /// PublicPopupEventView.xaml 的交互逻辑
    /// </summary>
    public partial class PublicPopupEventView : Window,IWindow
    {
        public PublicPopupEventView()
        {
            InitializeComponent();
        }
    }
}
