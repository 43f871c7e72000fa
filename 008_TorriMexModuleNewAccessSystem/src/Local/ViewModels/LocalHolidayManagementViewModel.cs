/*
 * Manages the holiday groups stored in LocalDataManagement.holidayDic. Each row shows a name plus
 * an operations column whose template is loaded from a XAML resource. HolidayCommand opens
 * LocalHolidayItemManagementViewModel for the selected group, passing it as that class's
 * constructor argument current. Adding opens no dialog: it builds a group with one seed day and
 * saves it at once through update. Adding, NewName and CurrentTunnel raise change notifications
 * for the view, and CancelCommand clears Adding.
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
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalHolidayManagementViewModel : LocalViewModel
    {
        private DelegateCommand _HolidayCommand;


        public DelegateCommand _GetControllerCommand;
        private AccessTunnel _currentTunnel;
        private string _newName;
        public DelegateCommand _cancelCommand;
        private bool _Adding;

        public LocalHolidayManagementViewModel()
            : base("节假日管理")
        {
        }



        public override void doInitDataGrid()
        {
            // The base edit button is hidden; the per-row operations template is the way to reach
            // a group's days.
            this.EditButtonVisibility = false;
            this.MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "名称",
                Binding = new Binding("name") { Mode = BindingMode.OneWay }
            });
            // The template is resolved from a pack URI in this assembly, so the path must keep
            // matching the resource's location.
            this.MainGrid.Columns.Add(new DataGridTemplateColumn()
            {
                Width = 200.0d,
                Header = "操作",
                CellTemplate = this.generateDataTemplate<DataTemplate>("/TorriMex.Module.NewAccessSystem;Component/Views/HolidayOperationTemplate.xaml"),
            });
        }




        /// <summary>
        /// Fixed to false; unlike the combo screen's property, this one is not virtual.
        /// </summary>
        public bool showName
        {
            get { return false; }
        }
        public DelegateCommand HolidayCommand
        {
            get
            {
                if (_HolidayCommand == null)
                {
                    _HolidayCommand = new DelegateCommand(this.doHoliday);
                }
                return _HolidayCommand;
            }
        }


        private void doHoliday()
        {
            // Nothing opens when no row is selected. The key current must equal the constructor
            // parameter name of LocalHolidayItemManagementViewModel.
            HolidayInfo current = this.getCurrentItem<HolidayInfo>();
            if (current != null)
            {
                this.doShowDialog<LocalHolidayItemManagementViewModel>(new ParameterOverride("current", current));
            }
        }

        public DelegateCommand GetControllerCommand
        {
            get
            {
                // Created on first access and reused afterwards, like the other commands.
                if (_GetControllerCommand == null)
                {
                    _GetControllerCommand = new DelegateCommand(this.doGetController);
                }
                return _GetControllerCommand;
            }
        }


        /// <summary>
        /// 当前单元
        /// </summary>
        public AccessTunnel CurrentTunnel
        {
            get { return _currentTunnel; }
            set
            {
                _currentTunnel = value;
                this.RaisePropertyChanged("CurrentTunnel");
            }
        }

        private void doGetController()
        {
        }

        /// <summary>
        /// 新建名称
        /// </summary>
        public string NewName
        {
            get { return _newName; }
            set
            {
                _newName = value;
                this.RaisePropertyChanged("NewName");
            }
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(this.doCancel);
                }
                return _cancelCommand;
            }
        }

        /// <summary>
        ///取消编辑
        /// </summary>
        private void doCancel()
        {
            // Setting the property rather than the field raises PropertyChanged for Adding.
            this.Adding = false;
        }

        public bool Adding
        {
            get { return _Adding; }
            set
            {
                _Adding = value;
                this.RaisePropertyChanged("Adding");
            }
        }



        public override bool doAddItem()
        {
            // Counts the rows from the last refresh, which hold every holidayDic entry, so a fifth
            // group is refused with an error.
            if (_dataList.Count >= 4)
            {
                UserMessageBox.Error(string.Format("系统最大仅支持{0}个节假日记录", 4), "错误");
                return false;
            }
            HolidayInfo info = new HolidayInfo();
            HolidayItemInfo item = new HolidayItemInfo();
            // The seed day uses one fixed value for both start and end and an empty time group, so
            // a newly added holiday has exactly one item.
            item.start = 2228995;
            item.end = 2228995;
            item.timeGroup = new DeviceTimeGroup();
            info.itemsList.Add(item);
            // The record is saved immediately, and the result of update becomes the add result.
            return LocalDataManagement.Instance.update(info);
        }

        public override bool doDeleteItem()
        {
            HolidayInfo current = getCurrentItem<HolidayInfo>();
            if (current != null && UserMessageBox.Confirm("确定要删除该记录吗？", "系统信息"))
            {
                return LocalDataManagement.Instance.delete(current);
            }
            return false;
        }
        public override void doRefresh()
        {
            // Cleared first, so a failed checkFile leaves an empty grid.
            _dataList.Clear();
            if (checkFile())
            {
                this._dataList.Clear();
                this._dataList.AddRange(LocalDataManagement.Instance.holidayDic.Values);
            }
        }

    }
}
