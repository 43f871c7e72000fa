/*
 * EventList user control; the constructor only calls InitializeComponent to build its XAML
 * content.
 */
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// EventList.xaml 的交互逻辑
    /// </summary>
    public partial class EventList : UserControl
    {
        public EventList()
        {
            InitializeComponent();
        }
    }
}
