/*
 * InitializeComponent loads the XAML; implementing IWindow lets NewAccessModule register this
 * window by title.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 节假日编辑: HolidayItemViewModel.
    /// </summary>
    public partial class HolidayItemEdit : Window, IWindow
    {
        public HolidayItemEdit()
        {
            InitializeComponent();
        }
    }
}
