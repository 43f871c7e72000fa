/*
 * Shows every device time-group link in a read-only grid that can be filtered by device name, with
 * add and delete. doRefresh refills _dataList from DeviceTimeGroupService using DevName, and both
 * InqueryCommand and ResetInqueryCommand end by calling doStartRefresh. Adding is handed to
 * DeviceTimeEditViewModel, and deleting asks for confirmation first.
 */
using TorriMex.Common.CustomControl;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using Unity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class DeviceTimeGroupViewModel:DataGridWindowViewModelBase
    {
        public DeviceTimeGroupViewModel():base("设备时段")
        {
            

        }


        public override void doInitDataGrid()
        {
            // Hides the edit button, so rows can only be added or deleted.
            this.EditButtonVisibility = false;


            // The binding paths go through tunnelInfo and timeGroup. A row with a null one shows
            // empty cells.
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "设备名称",
                Binding = new Binding("tunnelInfo.device.deviceName") { Mode = BindingMode.OneWay }
            });


            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "锁类型",
                Binding = new Binding("tunnelInfo.tuunelString") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "时段名称",
                Binding = new Binding("timeGroup.name") { Mode = BindingMode.OneWay }
            });


            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "时段信息",
                Binding = new Binding("timeGroup.info") { Mode = BindingMode.OneWay }
            });


        }

        /// <summary>
        /// Both commands are made the first time they are read and then reused.
        /// </summary>
        DelegateCommand _InqueryCommand;
        DelegateCommand _ResetInqueryCommand;

        public DelegateCommand InqueryCommand
        {
            get
            {
                if (_InqueryCommand == null)
                {
                    _InqueryCommand = new DelegateCommand(this.doSearch);
                }

                return _InqueryCommand;
            }
        }


        private void doSearch()
        {
            this.doStartRefresh();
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

        /// <summary>
        /// Backs DevName, which is the only filter sent in DeviceTimeGroupQuery.
        /// </summary>
        string _name;
        public String DevName
        {
            get
            {
                return this._name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged("DevName");
            }

        }

        /// <summary>
        /// Sets the filter to an empty string, not null, and then reloads the list.
        /// </summary>
        private void doResetInquery()
        {
            this.DevName = "";
            this.doStartRefresh();
        }

        public override void doRefresh()
        {
            // The list is cleared before loading, so a search with no matches shows an empty grid.
            this._dataList.Clear();

            DeviceTimeGroupQuery query = new DeviceTimeGroupQuery();

            query.devName = this.DevName;

            foreach (var item in DeviceTimeGroupService.Instance.list(query))
            {
                this._dataList.Add(item);
            }

        }

        /// <summary>
        /// Opens the editor with no parameters and returns true whatever the dialog does.
        /// </summary>
        public override bool doAddItem()
        {
            this.doShowDialog<DeviceTimeEditViewModel>();

            return true;
        }

        /// <summary>
        /// Returns false when no row is selected or the user cancels. Otherwise it returns the
        /// result of delete.
        /// </summary>
        public override bool doDeleteItem()
        {
            DeviceTimeGroup current = this.getCurrentItem<DeviceTimeGroup>();
            if (current != null)
            {
                if(UserMessageBox.Confirm("确定要删除该时段吗？", "系统信息"))
                {
                    return current.delete();
                }
                
            }
            return false;
        }

    }
}
