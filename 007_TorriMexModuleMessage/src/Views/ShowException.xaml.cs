/*
 * Code-behind for a window that implements IWindow. Its constructor only loads the layout defined
 * in XAML.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Message.Views
{
    /// <summary>
    /// ShowException.xaml 的交互逻辑
    /// </summary>
    public partial class ShowException : Window, IWindow
    {
        public ShowException()
        {
            InitializeComponent();
        }
	}
}
