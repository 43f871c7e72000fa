/*
 * UserControl behind DataInquery.xaml with no logic beyond loading its markup in the constructor.
 */
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// DataInquery.xaml 的交互逻辑
    /// </summary>
    public partial class DataInquery : UserControl
    {
        public DataInquery()
        {
            InitializeComponent();
        }
    }
}
