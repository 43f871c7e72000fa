/*
 * Edits one schedule: its name and the seven time-group slots of the ScheduleInfo, each shown to
 * the view as an integer id. doLoading fills Groups with a placeholder plus the time groups
 * assigned to the schedule's tunnel, and it keeps the device list for validation. The slot setters
 * then resolve ids against Groups. doSave checks the name and contents, then edits an existing
 * schedule or adds a new one for its tunnel, and closes the window on success.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class ScheduleViewModel : TorriMex.Common.ChildWindowViewModelBase
    {
        public ScheduleViewModel(ScheduleInfo info) : base("排班编辑")
        {
            CurrentInfo = info;
            Groups = new ObservableCollection<NewTimeGroup>();
        }

        public string name
        {
            get
            {
                return CurrentInfo.name;
            }
            set
            {
                CurrentInfo.name = value;
                RaisePropertyChanged("name");
            }
        }

        public int time1
        {
            get
            {
                // Returns the id of the group in this slot, or 0 when the slot is empty; the other
                // six slots follow the same pattern.
                return CurrentInfo.timeGroup1?.id ?? 0;
            }
            set
            {
                // Resolves the chosen id against Groups and takes the first match; an id with no
                // match stores null. Groups must already be loaded by doLoading for any match to
                // be found.
                CurrentInfo.timeGroup1 = Groups.FirstOrDefault(g => g.id == value);
                RaisePropertyChanged("time1");
            }
        }


        public int time2
        {
            get
            {
                return CurrentInfo.timeGroup2?.id ?? 0;
            }
            set
            {
                CurrentInfo.timeGroup2 = Groups.FirstOrDefault(g => g.id == value);
                RaisePropertyChanged("time2");
            }
        }





        public int time3
        {
            get
            {
                return CurrentInfo.timeGroup3?.id ?? 0;
            }
            set
            {
                CurrentInfo.timeGroup3 = Groups.FirstOrDefault(g => g.id == value);
                RaisePropertyChanged("time3");
            }
        }





        public int time4
        {
            get
            {
                return CurrentInfo.timeGroup4?.id ?? 0;
            }
            set
            {
                CurrentInfo.timeGroup4 = Groups.FirstOrDefault(g => g.id == value);
                RaisePropertyChanged("time4");
            }
        }




        public int time5
        {
            get
            {
                return CurrentInfo.timeGroup5?.id ?? 0;
            }
            set
            {
                CurrentInfo.timeGroup5 = Groups.FirstOrDefault(g => g.id == value);
                RaisePropertyChanged("time5");
            }
        }




        public int time6
        {
            get
            {
                return CurrentInfo.timeGroup6?.id ?? 0;
            }
            set
            {
                CurrentInfo.timeGroup6 = Groups.FirstOrDefault(g => g.id == value);
                RaisePropertyChanged("time6");
            }
        }





        public int time7
        {
            get
            {
                return CurrentInfo.timeGroup7?.id ?? 0;
            }
            set
            {
                CurrentInfo.timeGroup7 = Groups.FirstOrDefault(g => g.id == value);
                RaisePropertyChanged("time7");
            }
        }

        public ObservableCollection<NewTimeGroup> Groups { get; private set; }
        private List<DeviceTimeGroup> list;
        protected override void doLoading()
        {
            base.doLoading();
            DeviceTimeGroupQuery query = new DeviceTimeGroupQuery();
            // Only time groups attached to the schedule's own tunnel are offered; the tunnel id is
            // passed as text.
            query.tunnelId = CurrentInfo.tunnelId + "";
            // list is kept in a field because doSave later passes it to CurrentInfo.empty.
            list = DeviceTimeGroupService.Instance.list(query);
            // A placeholder entry named 无 (none) with localIndex 255 goes first, ahead of the
            // tunnel's groups.
            NewTimeGroup g = new NewTimeGroup();
            g.localIndex = 255;
            g.name = "无";
            Groups.Add(g);
            foreach (DeviceTimeGroup item in list)
            {
                Groups.Add(item.timeGroup);
            }
        }

        public ScheduleInfo CurrentInfo
        {
            get; private set;
        }

        private DelegateCommand _saveCommand = null;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(doSave);
                }
                return _saveCommand;
            }
        }

        private void doSave()
        {
            // A blank or whitespace-only name is rejected before anything else is checked.
            if (string.IsNullOrWhiteSpace(name))
            {
                TorriMex.Module.Message.UserMessageBox.Error("名称不可为空", "错误");
                return;
            }

            // empty receives the tunnel's device time groups and decides whether the schedule
            // holds anything usable.
            if (CurrentInfo.empty(list))
            {
                TorriMex.Module.Message.UserMessageBox.Error("没有任何有效的排班信息", "错误");
                return;
            }
            bool saved = false;
            // A positive id means the schedule already exists and is edited in place. Otherwise it
            // is added for its tunnel, and add receives the ids already used by that tunnel's
            // schedules.
            if (CurrentInfo.id > 0)
            {
                saved = CurrentInfo.edit();
            }
            else if (CurrentInfo.tunnelId > 0)
            {
                ScheduleQuery query = new ScheduleQuery();
                query.tunnelId = CurrentInfo.tunnelId.ToString();
                saved = CurrentInfo.add(ScheduleService.Instance.listIdAll(query));
            }
            else
            {
                // With neither an id nor a tunnel, saved stays false, so the generic failure
                // message follows this one.
                TorriMex.Module.Message.UserMessageBox.Error("保存失败" + "," + "请选择设备通道！", "错误");
            }

            // Only a successful edit or add closes the window; on failure it stays open so the
            // user can correct the input.
            if (saved)
            {
                TorriMex.Module.Message.UserMessageBox.Info("保存成功", "系统信息");
                Close();
            }
            else
            {
                TorriMex.Module.Message.UserMessageBox.Error("保存失败", "错误");
            }
        }

    }
}
