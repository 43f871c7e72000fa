/*
 * InitializeComponent loads the XAML; IWindow lets NewAccessModule register this window by title.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 排班编辑: ScheduleViewModel.
    /// </summary>
    public partial class ScheduleEdit : Window, IWindow
    {
        public ScheduleEdit()
        {
            InitializeComponent();
        }
    }
}
