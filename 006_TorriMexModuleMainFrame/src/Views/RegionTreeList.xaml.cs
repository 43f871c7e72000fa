/*
 * RegionTreeList user control; InitializeComponent in the constructor creates the elements defined
 * in its XAML.
 */
using System.Windows.Controls;


namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// RegionTreeList.xaml 的交互逻辑
    /// </summary>
    public partial class RegionTreeList : UserControl
    {
        public RegionTreeList()
        {
            InitializeComponent();
        }
    }
}
