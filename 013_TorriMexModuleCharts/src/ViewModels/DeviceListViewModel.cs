/*
 * Shows all devices returned by the device management service in a read-only, paged grid with a
 * fixed title. Grid setup hides the add, edit and delete buttons, sets fifty rows per page and
 * adds fourteen one-way text columns. Each refresh replaces the inherited row list with a fresh
 * fetch of every device.
 */
using TorriMex.Common.CustomControl;
using TorriMex.ServiceOperation.Device;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.Charts.ViewModels
{
    /// <summary>
    /// 设备列表视图模型
    /// </summary>
    public class DeviceListViewModel : DataGridWindowViewModelBase
    {
        /// <summary>
        /// One service instance, created with the view model, is reused by every refresh.
        /// </summary>
        private DeviceManagement doDev = new DeviceManagement();
        public DeviceListViewModel() :
            base("设备统计")
        {
        }

        public override void doInitDataGrid()
        {
            // Hiding these three buttons makes the grid display-only, so no editing path is
            // offered from this view.
            this.AddButtonVisibility = false;
            this.EditButtonVisibility = false;
            this.DeleteButtonVisibility = false;
            // With this page size, a list of 120 devices would split into pages of 50, 50 and 20
            // rows.
            base.ItemsCountPerPage = 50;
            // Binding paths are strings matched at runtime against properties of each row object,
            // so a renamed property leaves its column blank instead of failing to compile. OneWay
            // keeps cells from writing back to the rows.
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "设备ID",
                Binding = new Binding("deviceId") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "设备名称",
                Binding = new Binding("deviceName") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "IP地址",
                Binding = new Binding("ipAddress") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "设备类型",
                Binding = new Binding("deviceTypeString") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "设备版本",
                Binding = new Binding("VersionString") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "入系统时间",
                Binding = new Binding("addTime") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "更换时间",
                Binding = new Binding("replaceTime") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "维护人员",
                Binding = new Binding("wh") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "维护联系方式",
                Binding = new Binding("whPhone") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "维护年限",
                Binding = new Binding("whNx") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "维护备注",
                Binding = new Binding("whRemark") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "固件版本",
                Binding = new Binding("firmwareVersion") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "主机版本",
                Binding = new Binding("hostVersion") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn
            {
                Header = "当前在线",
                Binding = new Binding("IsOnlineString") { Mode = BindingMode.OneWay }
            });
        }

        /// <summary>
        /// The grid's title is kept apart from the name passed to the base constructor.
        /// </summary>
        public override string DataGridTittle
        {
            get
            {

                return "设备列表";
            }
        }

        public override void doRefresh()
        {
            // Clearing before fetching means a failing fetch leaves an empty list rather than
            // stale rows.
            _dataList.Clear();
            // The whole device list is fetched each time, not just the rows for one page.
            var data = doDev.getAllDevice();
            _dataList.AddRange(data);
        }
    }
}
