/*
 * Edits the list of days belonging to one HolidayInfo, which arrives through the constructor
 * parameter current and is kept for the life of the view model. The grid mirrors
 * current.itemsList. Add and edit open LocalHolidayItemViewModel with a HolidayItemInfo whose info
 * points back at that holiday. Delete removes the item from the list and saves the local data.
 */
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Unity;
using Unity.Resolution;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalHolidayItemManagementViewModel : DataGridWindowViewModelBase
    {
        private HolidayInfo current;
        public LocalHolidayItemManagementViewModel(HolidayInfo current) : base("节假日节日管理")
        {
            this.current = current;
        }

        public override void doInitDataGrid()
        {
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "日期",
                Binding = new Binding("startString") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "时段信息",
                Binding = new Binding("timeGroup.timeGroup.info") { Mode = BindingMode.OneWay }
            });
        }

        public override bool doAddItem()
        {
            HolidayItemInfo info = new HolidayItemInfo();
            // The new item is linked to its holiday and starts today, but it is not added to
            // itemsList here.
            info.info = current;
            info.startDate = System.DateTime.Today;
            this.doShowDialog<LocalHolidayItemViewModel>(new ParameterOverride("current", info));
            return true;
        }

        public override bool doDeleteItem()
        {
            HolidayItemInfo item = base.getCurrentItem<HolidayItemInfo>();
            if (item != null && UserMessageBox.Confirm("确定要删除该记录吗？", "系统信息"))
            {
                // Removal changes only the in-memory list; saveData then writes the data out, and
                // its result is returned.
                current.itemsList.Remove(item);
                return LocalDataManagement.Instance.saveData();
            }
            return false;
        }

        public override bool doSaveItem()
        {
            HolidayItemInfo item = getCurrentItem<HolidayItemInfo>();
            if (item != null)
            {
                // The back-reference is set again before editing, so the dialog sees the owning
                // holiday.
                item.info = current;
                this.doShowDialog<LocalHolidayItemViewModel>(new ParameterOverride("current", item));
                return true;
            }
            return false;
        }

        public override void doRefresh()
        {
            this._dataList.Clear();
            // Reads straight from the holiday's own list, without the checkFile test the other
            // screens use.
            foreach (var item in current.itemsList)
            {
                this._dataList.Add(item);
            }
        }
    }
}
