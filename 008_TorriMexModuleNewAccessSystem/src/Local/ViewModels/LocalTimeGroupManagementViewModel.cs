/*
 * Lists the time groups kept in local data and handles adding, editing, deleting and refreshing
 * them. Adding and editing both open the LocalTimeGroupViewModel dialog. The group goes to the
 * dialog through a Unity ParameterOverride named "current", which matches the parameter name of
 * that view model's constructor, so renaming either side breaks the hand-over.
 */
namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    using TorriMex.Common;
    using TorriMex.Module.Message;
    using TorriMex.ServiceOperation.NewAccess.Constant;
    using System.Collections.Generic;

    using System.Windows.Data;
    using System.Windows.Controls;
    using TorriMex.ServiceOperation.NewAccess.Model;
    using TorriMex.ServiceOperation.NewAccess.Local;

    using Microsoft.Practices.Prism.Commands;




    using Unity;
    using Unity.Resolution;

    public class LocalTimeGroupManagementViewModel:LocalViewModel
    {
        public LocalTimeGroupManagementViewModel()
            : base("时段列表")
        {
        }

        /// <summary>
        /// All columns are OneWay, so the grid only displays the group; edits happen in the dialog.
        /// </summary>
        public override void doInitDataGrid()
        {
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "名称",
                Binding = new Binding("name") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "时段1",
                Binding = new Binding("time1Info") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "时段2",
                Binding = new Binding("time2Info") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "时段3",
                Binding = new Binding("time3Info") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "时段4",
                Binding = new Binding("time4Info") { Mode = BindingMode.OneWay }
            });
           
        }
        public override bool doAddItem()
        {
            // A new group gets periods 1 and 2 preset in rising order and enabled, so it passes
            // the dialog's validation unchanged; periods 3 and 4 keep their defaults.
            NewTimeGroup newgroup=new NewTimeGroup();

            newgroup.time1Start = 0x090000;
            newgroup.time1End = 0x120000;

            newgroup.time2Start = 0x140000;
            newgroup.time2End = 0x170000;

            newgroup.unlockType1 = UnlockType.Enable
;
            newgroup.unlockType2 = UnlockType.Enable
;
            ParameterOverride parameterOverride = new ParameterOverride("current", newgroup);

            doShowDialog<LocalTimeGroupViewModel>(parameterOverride);

            // Returns true whatever happens in the dialog.
            return true;
        }

        public override bool doDeleteItem()
        {
            NewTimeGroup item = getCurrentItem<NewTimeGroup>();
            // Evaluated left to right: the confirmation is shown only when a row is selected,
            // delete runs only after confirmation, and true comes back only if delete succeeded.
            if (item != null&&UserMessageBox.Confirm ("确定要删除该时段吗？", "系统信息")&&LocalDataManagement.Instance.delete(item))
            {
                
                return true;
            }
            return false;
        }

        public override bool doSaveItem()
        {
            NewTimeGroup item=getCurrentItem<NewTimeGroup>();
            if (item != null)
            {
              
                // The selected object itself is handed over, so the dialog edits and saves that
                // same instance.
                ParameterOverride parameterOverride = new ParameterOverride("current", item);

                doShowDialog<LocalTimeGroupViewModel>(parameterOverride);
                return true;
            }
            return false;
        }


        public override void doRefresh()
        {
            // The list is rebuilt only when checkFile returns true; otherwise the current contents
            // stay. The new rows follow the enumeration order of timeDic.
            if (checkFile())
            {
                _dataList.Clear();
                _dataList.AddRange(LocalDataManagement.Instance.timeDic.Values);
            }
        }
    }
}
