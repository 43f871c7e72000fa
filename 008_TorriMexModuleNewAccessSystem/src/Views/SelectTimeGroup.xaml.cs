/*
 * InitializeComponent loads the XAML; IWindow lets the container resolve it by title.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 选择时段: SelectTimeGroupViewModel.
    /// </summary>
    public partial class SelectTimeGroup : Window, IWindow
    {
        public SelectTimeGroup()
        {
            InitializeComponent();
        }
    }
}
