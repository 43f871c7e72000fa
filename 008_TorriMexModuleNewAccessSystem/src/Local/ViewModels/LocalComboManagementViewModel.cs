/*
 * Lists the combination-privilege records held in LocalDataManagement.comboDic in the shared grid,
 * and handles adding, editing and deleting them. Add and edit both open LocalComEditViewModel,
 * passing a ComboInfo as its constructor argument currentPri. Delete asks for confirmation and
 * then calls LocalDataManagement directly. doRefresh rebuilds the grid list from the dictionary
 * only when the base checkFile check passes.
 */
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Unity;
using Unity.Resolution;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalComboManagementViewModel : LocalViewModel
    {

        public LocalComboManagementViewModel()
            : base("组合权限管理")
        {
           
        }




        /// <summary>
        /// Every column is display-only (OneWay). The dotted paths for schedule and holiday read
        /// the name of a nested object, and WPF shows an empty cell when that object is null.
        /// </summary>
        public override void doInitDataGrid()
        {
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "名称",
                Binding = new Binding("name") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "组合类型",
                Binding = new Binding("ComboTypeString") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "组合人数",
                Binding = new Binding("comboCount") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "开锁方式",
                Binding = new Binding("UnlockTypeString") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "排班",
                Binding = new Binding("scheduInfo.name") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "节假日",
                Binding = new Binding("holidayInfo.name") { Mode = BindingMode.OneWay }
            });

        }





        /// <summary>
        /// Fixed to false here; because it is virtual, a derived view model can return true
        /// instead.
        /// </summary>
        public virtual bool showName
        {
            get { return false; }
        }




        public override bool doAddItem()
        {
            // The cap counts the grid list, which holds every comboDic record after a refresh.
            // With 16 rows shown, a 17th add is refused with an error.
            if (_dataList.Count >= 16)
            {
                UserMessageBox.Error(string.Format("系统最大仅支持{0}个记录", 16), "错误");
                return false;
            }
            ComboInfo current = new ComboInfo();
            current.unlockType = 1;
            current.comboType = 0;
            // The key currentPri must match a constructor parameter name of LocalComEditViewModel
            // so that Unity injects this object. True is returned once the dialog has been shown,
            // not once anything is saved.
            this.doShowDialog<LocalComEditViewModel>(new ParameterOverride("currentPri", current));
            return true;
        }

        public override bool doSaveItem()
        {
            ComboInfo current = getCurrentItem<ComboInfo>();
            if (current != null)
            {
                this.doShowDialog<LocalComEditViewModel>(new ParameterOverride("currentPri", current));
                return true;
            }
            return false;
        }

        public override bool doDeleteItem()
        {
            ComboInfo current = getCurrentItem<ComboInfo>();
            // The confirmation appears only when a row is selected, because && short-circuits. The
            // result is whatever LocalDataManagement.delete reports.
            if (current != null && UserMessageBox.Confirm("确定要删除该记录吗？", "系统信息"))
            {
                return LocalDataManagement.Instance.delete(current);
            }
            return false;
        }
        public override void doRefresh()
        {
            _dataList.Clear();
            // The list is cleared before the check, so when checkFile fails the grid shows no
            // rows.
            if (checkFile())
            {
                this._dataList.Clear();
                this._dataList.AddRange(  LocalDataManagement.Instance.comboDic.Values);
            }
        }
    }
}
