/*
 * ToolBarRegion user control whose only code is the constructor that builds its XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// ToolBarRegion.xaml 的交互逻辑
    /// </summary>
    public partial class ToolBarRegion : UserControl
    {
        public ToolBarRegion()
        {
            InitializeComponent();
        }
    }
}
