using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// DigitalMap.xaml 的交互逻辑
    /// </summary>
    public partial class DigitalMap : UserControl
    {
        public DigitalMap()
        {
            // Builds the XAML-defined content; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}
