using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 排班管理: the server and the Local ScheduleManagementViewModel.
    /// </summary>
    public partial class ScheduleManagement : Window, IWindow
    {
        public ScheduleManagement()
        {
            InitializeComponent();
        }
    }
}
