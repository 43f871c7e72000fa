/*
 * X83EventListView window implementing IWindow; its constructor calls InitializeComponent to
 * create the controls from its XAML.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// X83EventListView.xaml 的交互逻辑
    /// </summary>
    public partial class X83EventListView : Window, IWindow
    {
        public X83EventListView()
        {
            InitializeComponent();
        }
    }
}
