/*
 * WPF window that also implements IWindow and only loads its XAML-defined content when
 * constructed.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Controller.Views
{
    /// <summary>
    /// ShowCameraList.xaml 的交互逻辑
    /// </summary>
    public partial class ShowCameraList : Window, IWindow
    {
        public ShowCameraList()
        {
            // Named elements stay unset until this call has run.
            InitializeComponent();
        }
    }
}
