/*
 * A WPF window for About.xaml that implements IWindow; the constructor only loads its markup.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About : Window, IWindow
    {
        public About()
        {
            InitializeComponent();
        }
    }
}
