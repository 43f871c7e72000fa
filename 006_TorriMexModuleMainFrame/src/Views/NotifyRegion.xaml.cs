/*
 * NotifyRegion user control with no code of its own beyond loading its XAML.
 */
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// NotifyRegion.xaml 的交互逻辑
    /// </summary>
    public partial class NotifyRegion : UserControl
    {
        public NotifyRegion()
        {
            InitializeComponent();
        }
    }
}
