/*
 * Manages holidays for one chosen controller tunnel: a grid of names, an inline panel to add or
 * rename, delete, and a per-row dialog for the holiday's dates. doGetController sets CurrentTunnel
 * and reloads. doAddItem and doSaveItem only fill NewName and currentHoliday and show the panel
 * through Adding, and doAddNew then saves. currentHoliday decides whether a save renames the
 * stored row or adds a new one for CurrentTunnel.
 */
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Unity.Resolution;
using System;
using TorriMex.Common.CustomControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class HolidayManagementViewModel :DataGridWindowViewModelBase
    {
        public HolidayManagementViewModel():base("节假日管理")
        {
 

        }
        public override void doInitDataGrid()
        {
          

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "名称",
                Binding = new Binding("name") { Mode = BindingMode.OneWay }
            });




           

            // The operation column loads its cell template from a XAML resource in this module.
            MainGrid.Columns.Add(new DataGridTemplateColumn()
            {
                Width = 200,
                Header = "操作",
                CellTemplate = generateDataTemplate<DataTemplate>("/TorriMex.Module.NewAccessSystem;Component/Views/HolidayOperationTemplate.xaml")
            });


          
        }



        public bool showName
        {
            get
            {
                return true;
            }
        }


        DelegateCommand _HolidayCommand;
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

        /// <summary>
        /// Opens the dates dialog for the selected holiday. With no selection it does nothing.
        /// </summary>
        private void doHoliday()
        {
            HolidayInfo current = this.getCurrentItem<HolidayInfo>();
            if (current!= null)
            {
               this.doShowDialog<HolidayItemManagementViewModel>(new ParameterOverride("current", current));
            }

        }



        public DelegateCommand _GetControllerCommand;
        public DelegateCommand GetControllerCommand
        {
            get
            {
                if (_GetControllerCommand == null)
                {
                    _GetControllerCommand = new DelegateCommand(this.doGetController);
                }

                return _GetControllerCommand;
            }
        }

        private AccessTunnel _currentTunnel;
        public AccessTunnel CurrentTunnel
        {
            get
            {
                return _currentTunnel;
            }
            set
            {
                _currentTunnel = value;
                this.RaisePropertyChanged("CurrentTunnel");
            }

        }
        /// <summary>
        /// Opens the controller picker with an empty lockType and devId. CurrentTunnel and the list
        /// change only when something is chosen, so a cancel keeps the previous tunnel.
        /// CurrentTunnel is only ever set from a non-empty selection, so once set it never becomes
        /// null again.
        /// </summary>
        private void doGetController()
        {
            SelectNewAccessViewModel dlg = this.getDialog<SelectNewAccessViewModel>(new ParameterOverride("mutileSelect", false), 
                new ParameterOverride("emWI",0),
                new ParameterOverride("lockType", ""), 
                new ParameterOverride("devId", ""));
            dlg.ShowDialog();

            if(dlg.SelectedList!=null && dlg.SelectedList.Count>0)
            {
                this.CurrentTunnel = dlg.SelectedList[0];

                this.doStartRefresh();
            }

            

        }


        String _newName;
        /// <summary>
        /// 新时段名称
        /// </summary>
        public String NewName
        {
            get
            {
                return this._newName;
            }
            set
            {
                this._newName = value;
                this.RaisePropertyChanged("NewName");
            }
        }

        public DelegateCommand _cancelCommand;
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
        /// Hides the panel without saving. NewName and currentHoliday stay as they were until the
        /// next add or edit sets them.
        /// </summary>
        private void doCancel()
        {
            this.Adding = false;
        }

        public DelegateCommand _addCommand;

        public DelegateCommand AddNewCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new DelegateCommand(this.doAddNew);
                }
                return _addCommand;
            }
        }


        /// <summary>
        /// Saves the inline panel, either as a rename of currentHoliday or as a new holiday on
        /// CurrentTunnel.
        /// </summary>
        private void doAddNew()
        {
            // Checks the backing field, which holds the same value as NewName.
            if (String.IsNullOrWhiteSpace(_newName))
            {
                UserMessageBox.Error("名称不可为空", "错误");
                return;
            }
        

            bool ret = false;

            if(this.currentHoliday!=null)
            {
                this.currentHoliday.name = this.NewName;
                ret = this.currentHoliday.edit();

            }
            else
            {
                // This branch only opens after doAddItem has checked CurrentTunnel, so the tunnel
                // id is present.
                HolidayInfo info = new HolidayInfo();
                info.name = _newName;

                info.tunnelId = CurrentTunnel.id;

                HolidayQuery query = new HolidayQuery();
                query.tunnelId = info.tunnelId+"";


                // add is given the holiday ids that already exist for the same tunnel, taken from
                // listIdAll.
                ret = info.add(HolidayService.Instance.listIdAll(query));
            }


            // On failure the panel stays open so the name can be fixed. Both outcomes reload the
            // grid.
            if (ret)
            {
                UserMessageBox.Info("新增成功", "系统信息");
                this.Adding = false;
            }
            else
            {
                UserMessageBox.Error("新增失败", "错误");
            }
            this.doStartRefresh();
        }


        bool _Adding;

        public bool Adding
        {
            get
            {
                return _Adding;
            }
            set
            {
                _Adding = value;
                this.RaisePropertyChanged("Adding");
            }
        }

        /// <summary>
        /// null means the panel adds a new holiday; a value means it renames that holiday.
        /// </summary>
        HolidayInfo currentHoliday;

        /// <summary>
        /// With no tunnel chosen, nothing happens. At 4 rows the add is refused, because the grid
        /// only holds the current tunnel's holidays. It always returns false, and the save is done
        /// by doAddNew.
        /// </summary>
        public override bool doAddItem()
        {
            if(CurrentTunnel !=null)
            {
                if(this._dataList.Count>= 4)
                {
                    UserMessageBox.Error(String.Format("系统最大仅支持{0}个节假日记录", 4), "错误");
                    return false;
                }
                this.currentHoliday = null;
                this.NewName = "";
                this.Adding = true;
            }
            return false;
        }

        public override bool doDeleteItem()
        {
            HolidayInfo current = this.getCurrentItem<HolidayInfo>();
            if (current != null)
            {
                if(UserMessageBox.Confirm("确定要删除该记录吗？", "系统信息"))
                {
                    return current.delete();
                }
               
            }

            return false;
        }

        /// <summary>
        /// Loads the selected holiday into the panel for renaming and returns false, because the
        /// save happens in doAddNew.
        /// </summary>
        public override bool doSaveItem()
        {
            HolidayInfo current = this.getCurrentItem<HolidayInfo>();
            if (current != null)
            {
                this.currentHoliday = current;
                this.NewName = this.currentHoliday.name;

                this.Adding = true;
            }

            return false;
        }



        /// <summary>
        /// With no tunnel chosen, the grid stays empty after clearing.
        /// </summary>
        public override void doRefresh()
        {
            this._dataList.Clear();
            if (CurrentTunnel != null)
            {
                HolidayQuery query = new HolidayQuery();
                query.tunnelId = CurrentTunnel.id + "";

                foreach (var item in HolidayService.Instance.listAll(query))
                {
                    this._dataList.Add(item);
                }

            }


        }
    }
}
