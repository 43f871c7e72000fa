/*
 * Shows the name dictionary as a paged, read-only grid of source and converted text. Adding and
 * deleting are hidden, so entries can only be edited. doRefresh rebuilds the rows from
 * DicManagement.Instance.NameDic, and doSaveItem opens DicEditViewModel for the selected row and
 * reports whether it saved. DicInfo is the plain row type shared with the edit dialog.
 */
using TorriMex.Common.CustomControl;
using System.Windows.Controls;
using TorriMex.ServiceOperation;
using System.Windows.Data;
using Unity.Resolution;
namespace TorriMex.Module.MainFrame.ViewModels
{
    public class DicManagementViewModel :  DataGridWindowViewModelBase
    {
        public DicManagementViewModel()
            : base(WindowNames.Dicsetting)
        { }
        public override bool doSaveItem()
        {
            DicInfo info = getCurrentItem<DicInfo>();
            if (info != null)
            {
                // Unity matches a ParameterOverride by constructor parameter name, so "info" must
                // stay equal to the name of DicEditViewModel's parameter.
                DicEditViewModel vm = doShowDialog<DicEditViewModel>(new ParameterOverride("info", info));
                // Only a saved edit returns true. No selection, or a dialog closed without saving,
                // returns false.
                if (vm.Changed)
                    return true;
            }
            return false;
        }
        public override void doInitDataGrid()
        {
            ItemsCountPerPage = 50;
            AddButtonVisibility = false;
            DeleteButtonVisibility = false;
            MainGrid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = "源内容", Binding = new Binding("name") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = "转换内容", Binding = new Binding("value") { Mode = BindingMode.OneWay } });
        }

        public override void doRefresh()
        {
            // Rows are cleared and rebuilt in the dictionary's enumeration order, so edits made
            // through the dialog appear after the next refresh.
            _dataList.Clear();
            foreach (var var in DicManagement.Instance.NameDic)
            {
                _dataList.Add(new DicInfo() { name = var.Key, value = var.Value });
            }
        }
    }
    public class DicInfo
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
