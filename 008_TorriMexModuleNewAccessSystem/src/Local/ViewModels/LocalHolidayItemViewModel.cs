/*
 * Edits one holiday item in a child window. The constructor copies every time group held by the
 * local data store into TimeGroups for the picker. The bound properties write straight into the
 * passed HolidayItemInfo. Submitting needs a chosen time group. It appends a new item to its
 * holiday's list, saves the whole local data set, and closes only if that save succeeds.
 */
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    /// <summary>
    /// 本地节假日项编辑界面视图模型
    /// </summary>
    public class LocalHolidayItemViewModel : Common.ChildWindowViewModelBase
    {
        /// <summary>
        /// Item being edited. The setters change it as soon as bindings fire, before any save runs,
        /// so the caller's object already holds the edits.
        /// </summary>
        private HolidayItemInfo current;

        public LocalHolidayItemViewModel(HolidayItemInfo current) : base("本地节假日编辑")
        {
            // The groups are copied once at construction, so groups added to the store later do
            // not appear in this window.
            TimeGroups = new List<NewTimeGroup>();
            TimeGroups.AddRange(LocalDataManagement.Instance.timeDic.Values.ToList());
            this.current = current;
        }

        public string name
        {
            get
            {
                return current.info.name;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return current.startDate;
            }

            set
            {
                current.startDate = value;
                RaisePropertyChanged("StartDate");
            }
        }

        public NewTimeGroup timeGroup
        {
            get
            {
                return current.timeGroup?.timeGroup;
            }

            set
            {
                // A new item may have no wrapper yet, so one is created before the group is stored
                // in it.
                if (current.timeGroup == null)
                {
                    current.timeGroup = new DeviceTimeGroup();
                }

                current.timeGroup.timeGroup = value;
                DalsaVo.Logger.Info(current.timeId+"");
                RaisePropertyChanged("timeGroup");
            }
        }

        public List<NewTimeGroup> TimeGroups { get; private set; }

        public DelegateCommand _submitCommand;

        public DelegateCommand SubmitCommand
        {
            get
            {
                if (_submitCommand == null)
                {
                    _submitCommand = new DelegateCommand(doSubmit);
                }
                return _submitCommand;
            }
        }

        private void doSubmit()
        {
            // The wrapper and the group inside it must both be set, or the save stops here.
            if (current.timeGroup == null || current.timeGroup.timeGroup == null)
            {
                UserMessageBox.Error("时段信息不可为空！", "错误");
                return;
            }
            // An sid of -1 is treated as a new item. It is appended to its holiday's item list so
            // the following saveData includes it.
            if (current.sid == -1)
            {
                current.info.itemsList.Add(current);
            }
            if (LocalDataManagement.Instance.saveData())
            {
                UserMessageBox.Info("保存成功", "系统信息");
                Close();
            }
            else
            {
                UserMessageBox.Error("保存失败", "错误");
            }
        }
    }
}
