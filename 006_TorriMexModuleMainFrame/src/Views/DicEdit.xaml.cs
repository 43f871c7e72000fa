/*
 * DicEdit window implementing IWindow; its constructor builds the interface declared in the paired
 * XAML.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// DicEdit.xaml 的交互逻辑
    /// </summary>
    public partial class DicEdit : Window, IWindow
    {
        public DicEdit()
        {
            InitializeComponent();
        }
    }
}
