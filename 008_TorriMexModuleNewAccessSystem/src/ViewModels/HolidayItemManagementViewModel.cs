/*
 * Lists the dated entries of one holiday in a data grid and opens the holiday item dialog to add
 * or edit them. Every entry is tied to the holiday given to the constructor. New items get it as
 * owner with today's date, edited items have it reassigned, and refresh loads only items whose
 * holidayId matches its id.
 */
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Unity;
using Unity.Resolution;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class HolidayItemManagementViewModel : DataGridWindowViewModelBase
    {
        private HolidayInfo current;

        public HolidayItemManagementViewModel(HolidayInfo current) : base("节假日节日管理")
        {
            this.current = current;
        }

        public override void doInitDataGrid()
        {
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "日期", Binding = new Binding("startString") { Mode = BindingMode.OneWay } });
            // This is a nested binding path. A row whose time group wrapper is null shows an empty
            // cell, because WPF yields no value for a null path segment.
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "时段信息", Binding = new Binding("timeGroup.timeGroup.info") { Mode = BindingMode.OneWay } });
        }
        
        public override bool doAddItem()
        {
            HolidayItemInfo info = new HolidayItemInfo();
            info.info = current;
            info.startDate = DateTime.Today;
            doShowDialog<HolidayItemViewModel>(new ParameterOverride("current", info));
            // Returns true once the dialog has been shown, whether or not the user saved.
            return true;
        }

        public override bool doDeleteItem()
        {
            HolidayItemInfo del = getCurrentItem<HolidayItemInfo>();
            if (del != null && UserMessageBox.Confirm("确定要删除该记录吗？", "系统信息"))
            {
                return del.delete();
            }
            return false;
        }

        public override bool doSaveItem()
        {
            HolidayItemInfo update = getCurrentItem<HolidayItemInfo>();
            if (update != null)
            {
                update.info = current;
                doShowDialog<HolidayItemViewModel>(new ParameterOverride("current", update));
                return true;
            }
            return false;
        }

        public override void doRefresh()
        {
            HolidayItemQuery query = new HolidayItemQuery();
            // The query takes the id as a string; for example, id 5 becomes "5".
            query.holidayId = current.id + "";
            _dataList.Clear();
            foreach (var item in HolidayItemService.Instance.listAll(query))
            {
                _dataList.Add(item);
            }
        }
    }
}
