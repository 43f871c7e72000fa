/*
 * Code-behind for a window implementing IWindow. Construction only loads its XAML-defined layout
 * through InitializeComponent.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Message.Views
{
    /// <summary>
    /// ShowMessage.xaml 的交互逻辑
    /// </summary>
    public partial class ShowMessage : Window, IWindow
    {
        public ShowMessage()
        {
            InitializeComponent();
        }
	}
}
