/*
 * Window without logic of its own; implementing IWindow lets the container hand it out under
 * 节假日节日管理.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 节假日节日管理: HolidayItemManagementViewModel and LocalHolidayItemManagementViewModel.
    /// </summary>
    public partial class HolidayItemManagement : Window, IWindow
    {
        public HolidayItemManagement()
        {
            InitializeComponent();
        }
    }
}
