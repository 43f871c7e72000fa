/*
 * CloseInquery window implementing IWindow; InitializeComponent loads the controls defined in its
 * XAML markup.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// CloseInquery.xaml 的交互逻辑
    /// </summary>
    public partial class CloseInquery : Window, IWindow
    {
        public CloseInquery()
        {
            InitializeComponent();
        }
    }
}
