/*
 * Lists the stored time groups and lets the user append a new one with the next free sid or rename
 * the selected group. On save it writes that single group back and then reloads the list.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;
using System.Linq;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 旧门禁的时段组：新增和改名。
    /// </summary>
    public class TimeGroupEditViewModel : ChildWindowViewModelBase
    {
        private TimeGroupManagement doTime = new TimeGroupManagement();
        private TimeGroup _selectedTimeGroup;
        private DelegateCommand _addCommand;
        private DelegateCommand _saveCommand;

        public TimeGroupEditViewModel()
            : base(WindowNames.TimeGroupEdit)
        {
            TimeList = new ObservableCollection<TimeGroup>();
            doTime.GetAllGroup(TimeList);
        }

        public ObservableCollection<TimeGroup> TimeList { get; private set; }

        public TimeGroup SelectedTimeGroup
        {
            get { return _selectedTimeGroup; }
            set
            {
                _selectedTimeGroup = value;
                RaisePropertyChanged("SelectedTimeGroup");
            }
        }

        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null) _addCommand = new DelegateCommand(doAdd);
                return _addCommand;
            }
        }

        private void doAdd()
        {
            // The new sid is one above the largest in the list, or 1 when the list is empty: sids
            // 1, 2 and 5 give 6. The group exists only in TimeList until it is saved.
            TimeGroup group = new TimeGroup() { sid = (TimeList.Count == 0 ? 0 : TimeList.Max(t => t.sid)) + 1, name = "新时段组" };
            TimeList.Add(group);
            // Selecting it makes it the group the save command writes.
            SelectedTimeGroup = group;
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null) _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        /// <summary>
        /// Only the selected group is saved; other added or renamed groups in the list stay
        /// unsaved. A blank or whitespace-only name is refused before update is called.
        /// </summary>
        private void doSave()
        {
            if (SelectedTimeGroup == null)
            {
                UserMessageBox.Info("请选择时段组", "系统信息");
                return;
            }
            if (string.IsNullOrWhiteSpace(SelectedTimeGroup.name))
            {
                UserMessageBox.Error("名称不可为空", "错误");
                return;
            }
            if (SelectedTimeGroup.update())
            {
                // After a successful update, the list is reloaded from storage.
                doTime.GetAllGroup(TimeList);
                UserMessageBox.Info("操作成功", "系统信息");
            }
            else
                UserMessageBox.Error("操作失败", "错误");
        }
    }
}
