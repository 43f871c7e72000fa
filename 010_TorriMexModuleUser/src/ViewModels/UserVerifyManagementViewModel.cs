/*
 * Shows the privilege row of each user level in a read-only grid and lets the selected row be
 * edited in the UserVerifyEdit dialog. doRefresh reloads all rows from UserManagement, and
 * doInitDataGrid hides the add and delete buttons. doSaveItem opens the dialog and reports whether
 * anything was saved.
 */
using TorriMex.Common.CustomControl;
using TorriMex.ServiceOperation.User;
using System.Windows.Controls;
using System.Windows.Data;
using Unity.Resolution;

namespace TorriMex.Module.User.ViewModels
{
    /// <summary>
    /// One fixed row per user level, so rows are edited only.
    /// </summary>
    public class UserVerifyManagementViewModel : DataGridWindowViewModelBase
    {
        public UserVerifyManagementViewModel() : base(WindowNames.UserVerifyManagement) { }

        public override string DataGridTittle
        {
            get { return "权限设置"; }
        }

        public override void doInitDataGrid()
        {
            AddButtonVisibility = false;
            DeleteButtonVisibility = false;
            // Every column is OneWay, so values change only through the edit dialog. The two time
            // columns show hours, minutes and seconds only.
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "用户级别", Binding = new Binding("userPriName") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "本地操作", Binding = new Binding("priTypeName") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "集中验证", Binding = new Binding("centerPriTypeName") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "集中验证起始时间", Binding = new Binding("startTime") { Mode = BindingMode.OneWay, StringFormat = "HH:mm:ss" } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "集中验证结束时间", Binding = new Binding("endTime") { Mode = BindingMode.OneWay, StringFormat = "HH:mm:ss" } });
        }

        public override void doRefresh()
        {
            // Cleared first so that a refresh replaces the rows instead of appending to them.
            _dataList.Clear();
            _dataList.AddRange(UserManagement.Instance.getAllPriMode());
        }

        public override bool doSaveItem()
        {
            var current = getCurrentItem<UserPriModel>();
            if (current == null)
                return false;
            // The override name "current" must match the constructor parameter of
            // UserVerifyEditViewModel, or Unity cannot supply the row. Returns false when no row
            // is selected.
            return doShowDialog<UserVerifyEditViewModel>(new ParameterOverride("current", current)).MakeChange;
        }
    }
}
