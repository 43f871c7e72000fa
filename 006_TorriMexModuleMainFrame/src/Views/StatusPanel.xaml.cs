/*
 * StatusPanel user control; the constructor only loads the content declared in its XAML.
 */
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// StatusPanel.xaml 的交互逻辑
    /// </summary>
    public partial class StatusPanel : UserControl
    {
        public StatusPanel()
        {
            InitializeComponent();
        }
    }
}
