/*
 * Edit dialog for one date entry of a holiday: it binds StartDate and the chosen time group onto a
 * HolidayItemInfo, and on submit adds or updates that entry. The time groups offered come only
 * from the tunnel of the holiday that owns the entry.
 */
using DalsaVo;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using Unity;
using System;
using System.Collections.Generic;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class HolidayItemViewModel :ChildWindowViewModelBase
    {

        HolidayItemInfo current;
        /// <summary>
        /// Reads current.info.tunnelId before anything else, so current and its info must not be
        /// null.
        /// </summary>
        public HolidayItemViewModel(HolidayItemInfo current):base("节假日编辑")
        {
           
            this.TimeGroups = DeviceTimeGroupService.Instance.listByTunnelId(current.info.tunnelId);
         

            this.current = current;
        }

        public String name
        {
            get
            {
                return this.current.info.name;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return this.current.startDate;
            }
            set
            {
                current.startDate = value;
                this.RaisePropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Binds directly to current.timeId, and each change is logged.
        /// </summary>
        public int timeGroup
        {
            get
            {
                return this.current.timeId;
            }
            set
            {
                current.timeId = value;
                Logger.Info(current.timeId + "");
                this.RaisePropertyChanged("timeGroup");
            }
        }

        public List<DeviceTimeGroup> TimeGroups
        {
            get;
            private set;
        }

        public DelegateCommand _submitCommand;
        public DelegateCommand SubmitCommand
        {
            get
            {
                if (_submitCommand == null)
                {
                    _submitCommand = new DelegateCommand(this.doSubmit);
                }

                return _submitCommand;
            }
        }

        /// <summary>
        /// A timeId of 0 means no time group is chosen, and submitting then stops with an error.
        /// </summary>
        private void doSubmit()
        {
            if (current.timeId == 0)
            {
                UserMessageBox.Error("时段信息不可为空！", "错误");
                return ;
            }
              
            bool successed = false;
            // An id of 0 marks an entry not yet stored, so it goes through add; any other id goes
            // through edit.
            if(current.id == 0)
            {
                successed = current.add();

            }
            else
            {
                successed = current.edit();
            }



            // The dialog closes only after a successful save. On failure it stays open with the
            // user's values.
            if (successed)
            {
                UserMessageBox.Info("保存成功", "系统信息");
                this.Close();
            }
            else
            {
                UserMessageBox.Error("保存失败", "错误");
            }
        }
    }
}
