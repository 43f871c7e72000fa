/*
 * InitializeComponent loads the XAML; IWindow lets NewAccessModule register it under 时段列表 for two
 * view models.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 时段列表: TimeGroupManagementViewModel and LocalTimeGroupManagementViewModel.
    /// </summary>
    public partial class TimeGroupManagement : Window, IWindow
    {
        public TimeGroupManagement()
        {
            InitializeComponent();
        }
    }
}
