/*
 * Lists the PriInfo records of one employee and lets the user pick a controller, add, edit or
 * delete records, change the employee's card number and start fingerprint dialogs. doRefresh
 * builds a PriQuery from DevName, Name, the employee's sid and the chosen tunnel, then refills the
 * grid from PriService. Before PrivilegeEditViewModel opens for an add or an edit, the employee's
 * name, card, finger and sid are copied onto the record. A card change runs through an inline
 * panel: ChangeIdCommand shows it through ShowChangedId, and DoExchangeCardCommand checks NewCard
 * and writes it back. Every path that may change records sets priIsModdified to true.
 */
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.Local.ViewModels;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Unity.Resolution;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    /// <summary>
    /// Builds on LocalDevicePriManagementViewModel, from which MainGrid, _dataList, DevName, Name,
    /// doStartRefresh and the dialog helpers are inherited. Most commands here do nothing, or show
    /// an error, until employee has been set.
    /// </summary>
    public class DevicePriManagementViewModel : LocalDevicePriManagementViewModel
    {
        public DelegateCommand _GetControllerCommand;

        public DevicePriManagementViewModel()
        {

        }

        /// <summary>
        /// Every column binds OneWay, so the grid only displays values and edits go through the
        /// dialog. A dotted path such as tunnel.deviceName or scheduInfo.name shows an empty cell
        /// when the middle object is null, and does not throw.
        /// </summary>
        public override void doInitDataGrid()
        {
            

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "设备名称",
                Binding = new Binding("tunnel.deviceName") { Mode = BindingMode.OneWay }
            });


            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "有效期",
                Binding = new Binding("expireateString") { Mode = BindingMode.OneWay }
            });


            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "组合权限",
                Binding = new Binding("comboString") { Mode = BindingMode.OneWay }
            });


            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "排班",
                Binding = new Binding("scheduInfo.name") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "节假日",
                Binding = new Binding("holidayInfo.name") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "开锁方式",
                Binding = new Binding("UnlockTypeString") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "验证方式",
                Binding = new Binding("VerifyTypeString") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "通行密码",
                Binding = new Binding("paswordInfo") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "权限",
                Binding = new Binding("adminNumberStr") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "创建时间",
                Binding = new Binding("createDate") { Mode = BindingMode.OneWay }
            });

            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "更新时间",
                Binding = new Binding("upDate") { Mode = BindingMode.OneWay }
            });
        }



        public DelegateCommand GetControllerCommand
        {
            get
            {
                // The command is made on the first read and then kept, so every binding gets the
                // same instance.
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
        /// Opens the single-select controller picker, filtered by what the employee has enrolled,
        /// and stores the choice as CurrentTunnel.
        /// </summary>
        private void doGetController()
        {
            // Traced cases: card and finger both above 0 keep "1,2,3,4". Card 0 with finger above
            // 0 gives "2,4". Both 0 give "". Card above 0 with finger 0 sets "1,2,3,4" again.
            String type = "1,2,3,4";
            if(employee.newCardId <=0|| employee.newFingerId <= 0)
            {
                if(employee.newCardId <=0)
                {
                    type = "2,4"; 
                    if(employee.newFingerId <= 0)
                    {
                        type = "";
                    }
                }
                else
                {
                    type = "1,2,3,4";
                }
            }

            // An empty type means neither a card nor a finger is recorded, so the picker is never
            // opened.
            if (String.IsNullOrWhiteSpace(type) )
            {
                UserMessageBox.Info("请先录入人员卡号或指纹！", "系统信息");
                return;
            }
            SelectNewAccessViewModel dlg = this.getDialog<SelectNewAccessViewModel>(new ParameterOverride("mutileSelect", false),
                       new ParameterOverride("emWI", 0),
                       new ParameterOverride("lockType", type), 
                       new ParameterOverride("devId", ""));
            dlg.ShowDialog();

            // Cancelling the dialog or choosing nothing clears CurrentTunnel. The refresh then
            // runs without a tunnel filter and shows the employee's records on all tunnels.
            if (dlg.SelectedList != null && dlg.SelectedList.Count > 0)
            {
                this.CurrentTunnel = dlg.SelectedList[0];
            }
            else
            {
                this.CurrentTunnel = null;
            }
            this.doStartRefresh();
        }

        //隐藏名称查询框
        public override bool NameVisible
        {
            get 
            {
                return false;
            }
           
        }

       


 
        
        /// <summary>
        /// The employee whose records are shown. Other code sets it; this class only reassigns it
        /// in doRequestRemoteFingerInput, where it gives the same object back to force a change
        /// notification.
        /// </summary>
        protected Employee _employee;
        public Employee employee
        {
            get
            {
                return _employee;
            }

            set
            {
                _employee =value;
                this.RaisePropertyChanged("employee");
            }
        }
        

        /// <summary>
        /// Clears the grid first, so if PriService.list throws, the list stays empty and does not
        /// show stale rows.
        /// </summary>
        public override void doRefresh()
        {
            this._dataList.Clear();
            PriQuery query = new PriQuery();
            query.devName = this.DevName;
            if (this.employee != null)
            {
                // The sid is concatenated with an empty string to turn it into the string filter,
                // and alternative is called so employeeId is compared with QueryType.Equal.
                query.employeeId = this.employee.sid + "";
                query.alternative("employeeId", ServiceOperation.Attr.QueryType.Equal);

               
            }

            // With no controller chosen, tunnelId stays unset and every tunnel of the employee is
            // listed.
            if (CurrentTunnel != null)
            {
                query.tunnelId = CurrentTunnel.id + "";
            }

            query.employeeName = this.Name;


            foreach (PriInfo info in PriService.Instance.list(query))
            {
                this._dataList.Add(info);
            }
        }


        /// <summary>
        /// An add needs a chosen controller, and it is refused if the grid already holds any row,
        /// which keeps to one record for the current filter.
        /// </summary>
        public override bool doAddItem()
        {
            if(CurrentTunnel ==null)
            {
                UserMessageBox.Error("请先选择控制器", "错误");
                return false;
            }
            if(this._dataList.Count>0)
            {
                UserMessageBox.Error("不允许添加该人员的多条权限", "错误");
                return false;
            }
            PriInfo info = new PriInfo();


            // These five fields are copied the same way in doSaveItem, so both paths send the
            // employee's current card and finger to the dialog.
            if (this.employee != null)
            {
                info.employee = this.employee;
                info.name = this.employee.name;
                info.cardNo = this.employee.newCardId;
                info.fingerCrc = this.employee.newFingerId;
                info.wi = this.employee.sid;
            }

            
            info.tunnelId = this.CurrentTunnel.id;
            info.tunnel = this.CurrentTunnel;

            // New records default to an expiry 20 years after today's date, unlockType 1 and
            // verifyType 0. The user can change these in the edit dialog.
            info.expirationDate = DateTime.Today.AddYears(20);

            info.unlockType = 1;
            info.verifyType = 0;

            // Returns true once the dialog has closed, whatever the user did inside it.
            this.showDialog(info);

            return true;
        }

      


        /// <summary>
        /// Shows the edit dialog for info. If the dialog reports success along with a newCard of 0
        /// or more, the card is written for info.wi, and a change it reports is passed on to
        /// priIsModdified.
        /// </summary>
        private void showDialog(PriInfo info)
        {
            var vm = this.doShowDialog<PrivilegeEditViewModel>(new ParameterOverride("currentPri", info));

            if (vm.newCard >= 0 &&vm.successed)
            {
                this.updateCard(info.wi,vm.newCard);
            }
            if (vm.priIsModdified)
            {
                this.priIsModdified = true;
            }
        }


        /// <summary>
        /// Writes the card through PriService. Only on success does it update employee.newCardId
        /// and raise "employee" so bindings read it again. employee must be non-null here.
        /// </summary>
        private bool updateCard(int wi, UInt32 newCard)
        {
            bool successed = PriService.Instance.updateCardNo(wi, newCard);
            if (successed)
            {
                this.employee.newCardId = newCard;
                this.RaisePropertyChanged("employee");
                UserMessageBox.Info("更新成功", "系统信息");
                return successed;
            }
            else
            {
                UserMessageBox.Error("更新失败", "错误");
                return successed;
            }
        }

        DelegateCommand _changeIdCommand;
        /// <summary>
        /// 更换卡号命令
        /// </summary>
        public DelegateCommand ChangeIdCommand
        {
            get
            {
                if (_changeIdCommand == null)
                {
                    _changeIdCommand = new DelegateCommand(this.changeId);
                }
                return _changeIdCommand;
            }
        }

        /// <summary>
        /// 更换卡号
        /// </summary>
        private void changeId()
        {
            // Only shows the card-entry panel. The value is checked and saved later in doChangeId.
            this.ShowChangedId = true;

        }


        DelegateCommand _ChangeFingerCommand;


        /// <summary>
        /// 复制指纹
        /// </summary>
        public DelegateCommand ChangeFingerCommand
        {
            get
            {
                if (_ChangeFingerCommand == null)
                {
                    _ChangeFingerCommand = new DelegateCommand(this.changeFinger);
                }
                return _ChangeFingerCommand;
            }
        }

        /// <summary>
        /// 复制指纹
        /// </summary>
        private void changeFinger()
        {
            // A newFingerId of 0 counts as no fingerprint enrolled, so the copy dialog is not
            // opened.
            if(this.employee != null)
            {
                if(this.employee.newFingerId == 0)
                {
                    UserMessageBox.Error("该人员并没有采集指纹信息", "错误");
                    return;
                }
                this.doShowDialog<CopyFingerViewModel>(new ParameterOverride("emp", this.employee));
            }

          
        }


        DelegateCommand<object> _requestToUploadFingerprint;

        public DelegateCommand<object> RequestToUploadFingerprint
        {
            get
            {
                if (_requestToUploadFingerprint == null)
                {
                    _requestToUploadFingerprint = new DelegateCommand<object>(this.doRequestToUploadFingerprint);
                }

                return _requestToUploadFingerprint;
            }
        }


        /// <summary>
        /// 要求上传指纹
        /// </summary>
        public void doRequestToUploadFingerprint(Object obj)
        {
            // With no employee set, the command does nothing.
            if (this.employee != null)
            {
                this.doShowDialog<RequestUploadFingerViewModel>(new ParameterOverride("emp", this.employee));
                
            }
        }


        DelegateCommand<object> _requestRemoteFingerInput;
        public DelegateCommand<object> RequestRemoteFingerInput
        {
            get
            {
                if (_requestRemoteFingerInput == null)
                {
                    _requestRemoteFingerInput = new DelegateCommand<object>(this.doRequestRemoteFingerInput);
                }

                return _requestRemoteFingerInput;
            }
        }

        public void doRequestRemoteFingerInput(Object obj)
        {
            if (this.employee != null)
            {
                // After the dialog closes, employee is assigned to itself so its setter raises
                // "employee", and priIsModdified is set even if nothing was entered.
                this.doShowDialog<RequestRemoteFingerInputViewModel>(new ParameterOverride("emp", this.employee));
                //更新员工信息
                this.employee = this.employee;
                //更新权限
                priIsModdified = true;
            }
        }

        DelegateCommand _DoExchangeCardCommand;

        /// <summary>
        /// 正在更换卡号
        /// </summary>
        public DelegateCommand DoExchangeCardCommand
        {
            get
            {
                if (_DoExchangeCardCommand == null)
                {
                    _DoExchangeCardCommand = new DelegateCommand(this.doChangeId);
                }
                return _DoExchangeCardCommand;
            }
        }

        /// <summary>
        /// Validates and saves the card typed into NewCard, then closes the panel.
        /// </summary>
        private void doChangeId()
        {
            // Blank input skips every check, and the panel just closes.
            if (!String.IsNullOrWhiteSpace(this._newCard))
            {
                UInt32 card = 0;
                // The text must parse as UInt32. "00123" becomes 123, while "-5" or "12a" shows a
                // format error and leaves the panel open.
                if (UInt32.TryParse(this._newCard, out card))
                {
                    // If the card equals the current newCardId, nothing is sent and the panel
                    // closes.
                    if (card != this.employee.newCardId)
                    {

                        // A card already in use shows an error and keeps the panel open so the
                        // user can correct it.
                        if (PriService.Instance.cardExist(card))
                        {
                            UserMessageBox.Error("该卡号已经被使用！", "错误");
                            return;
                        }
                        else
                        {
                            // The panel closes whether updateCard succeeds or fails, and
                            // updateCard shows its own message.
                            if (this.updateCard(this.employee.sid, card))
                            {
                            }
                        }
                    }

                }
                else
                {
                    UserMessageBox.Error("卡号格式不正确？", "错误");
                    return;
                }
            }


            this.ShowChangedId = false;
        }

        /// <summary>
        /// Controls whether the card-entry panel is visible. It is set true by changeId and false
        /// by doChangeId.
        /// </summary>
        private bool _ShowChangedId;

        public bool ShowChangedId
        {
            get
            {
                return _ShowChangedId;
            } 
            set
            {
                _ShowChangedId = value;
                this.RaisePropertyChanged("ShowChangedId");
            }

        }

        /// <summary>
        /// Raw text bound to the card input; it is only parsed in doChangeId.
        /// </summary>
        string _newCard;
        /// <summary>
        /// 新卡号
        /// </summary>
        public string NewCard
        {
            get
            {
                return this._newCard;
            }
            set
            {
                this._newCard = value;
                this.RaisePropertyChanged("NewCard");
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public override bool doSaveItem()
        {
            // Edits the selected row. It returns false when nothing is selected, and true once the
            // dialog has been shown.
            PriInfo info = this.getCurrentItem<PriInfo>();
            if (info != null)
            {
                if (this.employee != null)
                {
                    info.employee = this.employee;
                    info.name = this.employee.name;
                    info.cardNo = this.employee.newCardId;
                    info.fingerCrc = this.employee.newFingerId;
                    info.wi = this.employee.sid;
                }

                this.showDialog(info);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        public override bool doDeleteItem()
        {
            PriInfo info = this.getCurrentItem<PriInfo>();
            if (info != null)
            {
                if(UserMessageBox.Confirm("确定要删除该记录吗？", "系统信息"))
                {
                    // The flag is set before delete runs, so it is already true when the delete
                    // fails.
                    this.priIsModdified = true;
                    return info.delete();
                }
            
            }

            return false;
        }

        /// <summary>
        /// Set to true by delete, remote finger input and a modified edit dialog. Nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool priIsModdified{get;set;}

    }
}
