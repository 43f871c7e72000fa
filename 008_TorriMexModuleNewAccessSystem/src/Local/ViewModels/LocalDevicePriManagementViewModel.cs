/*
 * Shows the per-person access privileges held in LocalDataManagement.priDic, with a name filter
 * and add, edit and delete. The Name property holds the filter text. InqueryCommand and
 * ResetInqueryCommand both end in doStartRefresh, and doRefresh reads _name to decide which
 * records to load. Add and edit open LocalPrivilegeEditViewModel with a PriInfo injected as
 * currentPri. Delete calls LocalDataManagement directly after a confirmation.
 */
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Unity.Resolution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalDevicePriManagementViewModel : LocalViewModel
    {
        private DelegateCommand _InqueryCommand;
        private DelegateCommand _ResetInqueryCommand;
        private string _devName;
        private string _name;

        public LocalDevicePriManagementViewModel()
            : base("权限管理")
        {
           
        }





        /// <summary>
        /// Ten display-only columns. The paths scheduInfo.name and holidayInfo.name go through
        /// nested objects and show blank when those objects are null.
        /// </summary>
        public override void doInitDataGrid()
        {
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "姓名",
                Binding = new Binding("name") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "卡号",
                Binding = new Binding("cardNo") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "指纹",
                Binding = new Binding("fingerInfo") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "有效期",
                Binding = new Binding("expireateString") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "组合权限",
                Binding = new Binding("comboString") { Mode = BindingMode.OneWay }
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
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "开锁方式",
                Binding = new Binding("UnlockTypeString") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "验证方式",
                Binding = new Binding("VerifyTypeString") { Mode = BindingMode.OneWay }
            });
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "通行密码",
                Binding = new Binding("paswordInfo") { Mode = BindingMode.OneWay }
            });

        }

      


        /// <summary>
        /// Always true in this class; it is virtual so a derived view model can return false.
        /// </summary>
        public virtual bool NameVisible
        {
            get { return true; }
        }

      


        public override void doRefresh()
        {
            _dataList.Clear();
            if (checkFile())
            {

                // A blank or whitespace-only filter loads all records. Otherwise Contains keeps
                // names that include the text as an ordinal, case-sensitive substring, so the
                // filter "Li" keeps "Lily" but not "lily".
                if (string.IsNullOrWhiteSpace(_name))
                {
                    this._dataList.AddRange(LocalDataManagement.Instance.priDic.Values);
                }
                else
                {
                    this._dataList.AddRange(LocalDataManagement.Instance.priDic.Values.Where(s => s.name.Contains(_name)));
                }

            }
        }





        public DelegateCommand InqueryCommand
        {
            get
            {
                // The command is built on first read, and the same instance is returned
                // afterwards, so every binding shares one command.
                if (_InqueryCommand == null)
                {
                    _InqueryCommand = new DelegateCommand(this.doSearch);
                }
                return _InqueryCommand;
            }
        }
        /// <summary>
        /// Goes through the base's doStartRefresh rather than calling doRefresh directly. The
        /// filter value is read from _name when doRefresh runs.
        /// </summary>
        private void doSearch()
        {
            doStartRefresh();
        }

      

        public DelegateCommand ResetInqueryCommand
        {
            get
            {
                if (_ResetInqueryCommand == null)
                {
                    _ResetInqueryCommand = new DelegateCommand(this.doResetInquery);
                }
                return _ResetInqueryCommand;
            }
        }

        public string DevName
        {
            get { return _devName; }
            set
            {
                _devName = value;
                this.RaisePropertyChanged("DevName");
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.RaisePropertyChanged("Name");
            }
        }





        /// <summary>
        /// 重置查询条件
        /// </summary>
        private void doResetInquery()
        {
            // Assigning through the properties rather than the fields raises PropertyChanged, so
            // bound inputs clear. With Name empty, the following refresh loads every record.
            DevName = "";
            Name = "";
            doStartRefresh();
        }


        #region 新增、保存与删除实现







        public override bool doAddItem()
        {
            // The cap is checked against priDic itself, not the grid list, so a name filter that
            // hides rows cannot let a 201st record through.
            if (LocalDataManagement.Instance.priDic.Count >= 200)
            {
                UserMessageBox.Error(string.Format("系统最大仅支持{0}个记录", 200), "错误");
                return false;
            }
            PriInfo pri = new PriInfo();
            // A new privilege expires twenty years after today at midnight and starts with fixed
            // codes for its unlock and verification types.
            pri.expirationDate = DateTime.Today.AddYears(20);
            pri.unlockType = 1;
            pri.verifyType = 0;
            // True is returned once the dialog has been shown; the dialog's outcome is not checked
            // here.
            this.doShowDialog<LocalPrivilegeEditViewModel>(new ParameterOverride("currentPri", pri));
            return true;
        }

        public override bool doSaveItem()
        {
            PriInfo current = getCurrentItem<PriInfo>();
            if (current != null)
            {
                // The selected object itself goes to the dialog, under the same currentPri key
                // used for adding.
                this.doShowDialog<LocalPrivilegeEditViewModel>(new ParameterOverride("currentPri", current));
                return true;
            }

            return false;
        }

        public override bool doDeleteItem()
        {
            PriInfo current = getCurrentItem<PriInfo>();
            if (current != null && UserMessageBox.Confirm("确定要删除该记录吗？", "系统信息"))
            {
                // Reached only when a row is selected and the prompt is confirmed; the delete
                // result becomes the method's result.
                return LocalDataManagement.Instance.delete(current);
            }
            return false;
        }





        #endregion
    }



}
