/*
 * MonitorRegion user control; its constructor builds the visual tree described by the paired XAML
 * file.
 */
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// MonitorRegion.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorRegion : UserControl
    {
        public MonitorRegion()
        {
            InitializeComponent();
        }
    }
}
