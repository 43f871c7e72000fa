/*
 * MenuBarRegion user control whose code-behind only loads the content declared in
 * MenuBarRegion.xaml.
 */
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// MenuBarRegion.xaml 的交互逻辑
    /// </summary>
    public partial class MenuBarRegion : UserControl
    {
        public MenuBarRegion()
        {
            InitializeComponent();
        }
    }
}
