/*
 * Edits one ScheduleInfo in a child window, exposing its seven day slots dt1 to dt7 as the int
 * properties time1 to time7 and offering the stored time groups as choices. Saving is refused when
 * the schedule reports locatlEmpty; otherwise it goes to LocalDataManagement.update.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;


namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    /// <summary>
    /// 本地排班管理
    /// </summary>
    public class LocalScheduleViewModel : ChildWindowViewModelBase
    {
        public LocalScheduleViewModel(ScheduleInfo info)
            : base("本地排班管理")
        {
            CurrentInfo = info;
            Groups = new ObservableCollection<NewTimeGroup>();
        }

        /// <summary>
        /// Each timeN property reads and writes dtN of CurrentInfo directly; the int is cast to
        /// byte, so in the default unchecked context 300 would be stored as 44.
        /// </summary>
        public int time1
        {
            get { return (CurrentInfo.dt1); }
            set { CurrentInfo.dt1 = (byte)value; RaisePropertyChanged("time1"); }
        }


        public int time2
        {
            get { return (CurrentInfo.dt2); }
            set { CurrentInfo.dt2 = (byte)value; RaisePropertyChanged("time2"); }
        }

        public int time3
        {
            get { return (CurrentInfo.dt3); }
            set { CurrentInfo.dt3 = (byte)value; RaisePropertyChanged("time3"); }
        }

        public int time4
        {
            get { return (CurrentInfo.dt4); }
            set { CurrentInfo.dt4 = (byte)value; RaisePropertyChanged("time4"); }
        }

        public int time5
        {
            get { return (CurrentInfo.dt5); }
            set { CurrentInfo.dt5 = (byte)value; RaisePropertyChanged("time5"); }
        }

        public int time6
        {
            get { return (CurrentInfo.dt6); }
            set { CurrentInfo.dt6 = (byte)value; RaisePropertyChanged("time6"); }
        }

        public int time7
        {
            get { return (CurrentInfo.dt7); }
            set { CurrentInfo.dt7 = (byte)value; RaisePropertyChanged("time7"); }
        }

        /// <summary>
        /// Choices for the day slots: an entry with localIndex 255 named 无, then every time group
        /// from LocalDataManagement.
        /// </summary>
        public ObservableCollection<NewTimeGroup> Groups { get; private set; }

        protected override void doLoading()
        {
            // The base loading runs first, then the 无 entry and the stored time groups are
            // appended.
            base.doLoading();
            Groups.Add(new NewTimeGroup { localIndex = 255, name = "无" });
            foreach (var item in LocalDataManagement.Instance.timeDic.Values)
            {
                Groups.Add(item);
            }
        }

        public ScheduleInfo CurrentInfo { get; private set; }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(() =>
                    {
                        doSave();
                    });

                return _saveCommand;
            }
        }

        private void doSave()
        {
            // A schedule with locatlEmpty set is never sent to update, and the window stays open
            // after the error message.
            if (CurrentInfo.locatlEmpty)
            {
                UserMessageBox.Error("没有任何有效的排班信息", "错误");
                return;
            }

            // The window closes only when the save succeeded.
            if (LocalDataManagement.Instance.update(CurrentInfo))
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
