/*
 * Backs the dialog that edits one combination privilege: the combo type, the combo count, the
 * unlock type and the three member groups (fixed, group 1 and group 2). doLoading fills the
 * schedule and holiday pick lists and the pool of combo-capable privileges, then maps the stored
 * ID lists of CurrentPrivilege back to PriInfo objects from that pool. The select and clear
 * commands edit the three lists and raise change notices for their display strings. Changing
 * ComboType re-raises the visibility properties, and their getters empty any group that the new
 * type does not use. doSave checks the group sizes for the chosen type, writes the lists back as
 * ID lists and hands the privilege to LocalDataManagement.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Unity.Resolution;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;


namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    /// <summary>
    /// 组合第一步需要编辑组合参数（包括组合类型和组合人数）
    /// 
    /// </summary>
    public class LocalComEditViewModel : ChildWindowViewModelBase
    {
        #region 组合参数编辑

        /// <summary>
        /// 组合简介参数
        /// </summary>
        public ComboInfo CurrentPrivilege { get; private set; }

        /// <summary>
        /// Only creates the empty lists and stores the privilege; they are filled later in
        /// doLoading, which reads from the same ComboInfo instance that doSave writes back into.
        /// </summary>
        public LocalComEditViewModel(ComboInfo currentPri)
            : base("组合权限编辑")
        {
            ScheduleList = new ObservableCollection<ScheduleInfo>();
            HolidayList = new ObservableCollection<HolidayInfo>();
            fixedList = new List<PriInfo>();
            group1List = new List<PriInfo>();
            totalList = new List<PriInfo>();
            group2List = new List<PriInfo>();
            CurrentPrivilege = currentPri;

        }


        /// <summary>
        /// 是否显示固定人员
        /// </summary>
        public bool ShowFixPerson
        {
            get
            {
                // The raw byte is compared with 2 here, while the other visibility getters compare
                // through ComboType.
                bool vil = (CurrentPrivilege.comboType == 2);
                if (!vil)
                {
                    // When the fixed-person row is hidden, reading this property also drops any
                    // chosen fixed person, so doSave cannot send a stale one.
                    fixPerson = null;
                    RaisePropertyChanged("fixPerson");
                }
                return vil;
            }
        }

        /// <summary>
        /// 是否允许输出到设备，只有远程下载权限文件时才显示
        /// </summary>
        public virtual bool showDev { get { return false; } }

        /// <summary>
        /// 排班列表
        /// </summary>
        public ObservableCollection<ScheduleInfo> ScheduleList { get; private set; }

        /// <summary>
        /// 节假日列表
        /// </summary>
        public ObservableCollection<HolidayInfo> HolidayList { get; private set; }

        /// <summary>
        /// 选择的备选人员列表
        /// </summary>
        public List<PriInfo> totalList { get; private set; }

        protected override void doLoading()
        {
            // An entry with localIndex 255 named 无 is placed ahead of the stored schedules so the
            // list has a 无 choice; HolidayList below gets the same first entry.
            ScheduleList.Add(new ScheduleInfo() { localIndex=255, name="无"});
            foreach (var item in LocalDataManagement.Instance.scheduleDic.Values)
            {
                ScheduleList.Add(item);
            }

            HolidayList.Add(new HolidayInfo() { localIndex = 255, name = "无" });
            foreach (var item in LocalDataManagement.Instance.holidayDic.Values)
            {
                HolidayList.Add(item);
            }

            // The pool holds only privileges marked isCombo; every group entry and every selection
            // dialog draws from this pool.
            foreach (var item in LocalDataManagement.Instance.priDic.Values)
            {
                if (item.isCombo)
                {
                    totalList.Add(item);
                }
            }

            // getInfo searches totalList, so this must run after the pool is filled; stored IDs
            // with no match in the pool, or blank ones, are silently dropped.
            foreach (var item in CurrentPrivilege.combo1)
            {
                PriInfo pri = getInfo(item);
                if (pri != null)
                {
                    group1List.Add(pri);
                }
            }

            foreach (var item in CurrentPrivilege.combo2)
            {
                PriInfo pri = getInfo(item);
                if (pri != null)
                {
                    group2List.Add(pri);
                }
            }

            foreach (var item in CurrentPrivilege.comboFix)
            {
                PriInfo pri = getInfo(item);
                if (pri != null)
                {
                    fixedList.Add(pri);
                }
            }

            // In 1+N mode the fixed person is stored as the first entry of comboFix; it is moved
            // into fixPerson and the list is emptied, and doSave adds it back before saving.
            if (this.ComboType == LocalComboType.COMBO_1_N && fixedList.Count > 0)
            {
                this.fixPerson = fixedList[0];
                fixedList.Clear();
            }

            // The display strings are raised only after all three lists are filled, so the view
            // reads them once with their final contents.
            RaisePropertyChanged("FixString");
            RaisePropertyChanged("Group2String");
            RaisePropertyChanged("Group1String");
            updateVisibleInfo();
        }

        /// <summary>
        /// Linear search by exact idString match; returns the first match, or null for a blank id
        /// or an unknown one.
        /// </summary>
        protected PriInfo getInfo(string id)
        {
            if (!string.IsNullOrWhiteSpace(id))
            {
                foreach (var item in totalList)
                {
                    if (item.idString.Equals(id))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        #endregion

        #region 3个组用到的变量
        public string FixString
        {
            get
            {
                // Every caller passes the list's own Count as max, so the whole list is rendered.
                return getPriString(fixedList, fixedList.Count);
            }
        }

        public string Group1String
        {
            get { return getPriString(group1List, group1List.Count); }
        }

        public string Group2String
        {
            get { return getPriString(group2List, group2List.Count); }
        }

        /// <summary>
        /// Reading this getter while the type is FIXED empties group1List, so any layout refresh
        /// under that type discards group 1 members.
        /// </summary>
        public bool Group1
        {
            get
            {
                bool vil = ComboType != LocalComboType.FIXED;
                if (!vil)
                {
                    group1List.Clear();
                    RaisePropertyChanged("Group1String");
                }
                return vil;
            }
        }

        public bool Group2
        {
            get
            {
                // Group 2 is used only by COMBO_N_N; any other type clears it when the property is
                // read.
                bool vil = ComboType == LocalComboType.COMBO_N_N;
                if (!vil)
                {
                    group2List.Clear();
                    RaisePropertyChanged("Group2String");
                }
                return vil;
            }
        }

        public bool FixGroup
        {
            get
            {
                // The fixed list is kept only for FIXED; in other modes it is cleared on read, and
                // in 1+N mode the fixed person is held in fixPerson instead.
                bool vil = ComboType == LocalComboType.FIXED;
                if (!vil)
                {
                    fixedList.Clear();
                    RaisePropertyChanged("FixString");
                }
                return vil;
            }
        }

        /// <summary>
        /// Each entry is written as name(cardNo) followed by a space; for example, two entries give
        /// "A(12) B(34) " with a trailing space, and an empty list gives "".
        /// </summary>
        private string getPriString(List<PriInfo> list, int max)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < list.Count && i < max; i++)
            {
                builder.Append(string.Format("{0}({1}) ", list[i].name, list[i].cardNo));
            }
            return builder.ToString();
        }

        /// <summary>
        /// COMBO_FIX  第一组：5   ID_COMBO_FIX
        /// </summary>
        public List<PriInfo> fixedList { get; private set; }

        /// <summary>
        /// COMBO_1   组1 10位   ID_COMBO_1   COMBO1_SEL_ALL 允许组1全选    0允许  1全选
        /// </summary>
        public List<PriInfo> group1List { get; private set; }

        /// <summary>
        /// COMBO_2   组2 10位   ID_COMBO_2   COMBO2_SEL_ALL 允许组2全选    0允许  1全选
        /// </summary>
        public List<PriInfo> group2List { get; private set; }


        private DelegateCommand<string> _ClearGroupCommand;
        public DelegateCommand<string> ClearGroupCommand
        {
            get
            {
                if (_ClearGroupCommand == null)
                    _ClearGroupCommand = new DelegateCommand<string>((id) =>
                    {
                        clearGroup(id);
                    });

                return _ClearGroupCommand;
            }
        }

        /// <summary>
        /// "fix" and "1" select the fixed list and group 1; any other id, including null, clears
        /// group 2.
        /// </summary>
        private void clearGroup(string id)
        {
            if ("fix".Equals(id))
            {
                fixedList.Clear();
                // After the clear this always sets the combo count to 0, so the fixed list and
                // ComboCount stay equal, as doSave requires for FIXED.
                ComboCount = (byte)fixedList.Count;
                RaisePropertyChanged("FixString");
            }
            else if ("1".Equals(id))
            {
                group1List.Clear();
                RaisePropertyChanged("Group1String");
            }
            else
            {
                group2List.Clear();
                RaisePropertyChanged("Group2String");
            }
        }

        private DelegateCommand<string> _SelectGroupCommand;
        public DelegateCommand<string> SelectGroupCommand
        {
            get
            {
                if (_SelectGroupCommand == null)
                    _SelectGroupCommand = new DelegateCommand<string>((id) =>
                    {
                        selectGroup(id);
                    });

                return _SelectGroupCommand;
            }
        }


        /// <summary>
        /// 获取选择人员的界面
        /// </summary>
        /// <returns></returns>
        protected virtual LocalSelectPriViewModel getSelect()
        {
            return getDialog<LocalSelectPriViewModel>(new ParameterOverride("mutileSelect", true));
        }


        /// <summary>
        /// 选择组的权限
        /// </summary>
        /// <param name="id"></param>
        protected virtual void selectGroup(string id)
        {
            // A copy of the pool is used so that removing candidates never changes totalList
            // itself.
            List<PriInfo> totalPri = new List<PriInfo>();
            totalPri.AddRange(totalList);
            if (fixPerson != null)
            {
                // The fixed person is never offered as a group member.
                totalPri.Remove(fixPerson);
            }
            // In N+N mode group 2 candidates exclude current group 1 members, so one person cannot
            // be in both groups through this dialog.
            if ("2".Equals(id) && ComboType == LocalComboType.COMBO_N_N)
            {
                foreach (var item in group1List)
                {
                    totalPri.Remove(item);
                }
            }


            LocalSelectPriViewModel modelSelect = getSelect();
            modelSelect.updateTotalList(totalPri);
            modelSelect.ShowDialog();
            // index marks the first selected item; the target list is cleared only then, so a
            // non-empty selection replaces the group, and an empty selection leaves it unchanged.
            int index = 0;
            if (modelSelect.SelectedList.Count > 0)
            {
                foreach (var item in modelSelect.SelectedList)
                {
                    if ("fix".Equals(id))
                    {
                        if (index++ == 0)
                        {
                            fixedList.Clear();
                        }
                        // Duplicates are skipped and the fixed list stops at 5; for example, 7
                        // selected people keep only the first 5.
                        if (!fixedList.Contains(item) && (fixedList.Count < 5))
                        {
                            fixedList.Add(item);
                        }
                    }
                    else if ("1".Equals(id))
                    {
                        if (index++ == 0)
                        {
                            group1List.Clear();
                        }
                        if (!group1List.Contains(item))
                        {
                            group1List.Add(item);
                        }
                    }
                    else
                    {
                        if (index++ == 0)
                        {
                            group2List.Clear();
                        }
                        if (!group2List.Contains(item))
                        {
                            group2List.Add(item);
                        }
                    }
                }
                // Only the string for the group that was edited is re-raised.
                updateString(id);
            }
        }

        protected void updateString(string id)
        {
            if ("fix".Equals(id))
            {
                RaisePropertyChanged("FixString");
            }
            else if ("1".Equals(id))
            {
                RaisePropertyChanged("Group1String");
            }
            else
            {

                RaisePropertyChanged("Group2String");
            }
        }

        private DelegateCommand _GetFixedCommand;
        public DelegateCommand GetFixedCommand
        {
            get
            {
                if (_GetFixedCommand == null)
                    _GetFixedCommand = new DelegateCommand(() =>
                    {
                        doGetFixPerson();
                    });

                return _GetFixedCommand;
            }
        }


        /// <summary>
        /// 获取固定人员
        /// </summary>
        protected virtual void doGetFixPerson()
        {
            // The fixed-person candidates exclude group 1 members, but group 1 is not filtered
            // against the fixed person here.
            List<PriInfo> totalPri = new List<PriInfo>();
            totalPri.AddRange(totalList);
            foreach (var item in group1List)
            {
                totalPri.Remove(item);
            }
            LocalSelectPriViewModel modelSelect = getSelect();
            modelSelect.updateTotalList(totalPri);
            modelSelect.ShowDialog();
            if (modelSelect.SelectedList.Count > 0)
            {
                // The dialog allows multiple selection, but only the first selected item is kept.
                fixPerson = modelSelect.SelectedList[0];
            }
        }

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



        /// <summary>
        /// 固定人员
        /// </summary>
        public PriInfo fixPerson
        {
            get { return _fixPerson; }
            // Setting null also raises the change, which ShowFixPerson relies on when it hides the
            // row.
            set { _fixPerson = value; RaisePropertyChanged("fixPerson"); }
        }

        /// <summary>
        /// Turns the lists into the ID form stored on ComboInfo; the order of the list is kept.
        /// </summary>
        protected List<string> toIDList(List<PriInfo> list)
        {
            List<string> package = new List<string>();
            foreach (var item in list)
            {
                package.Add(item.idString);

            }
            return package;
        }


        /// <summary>
        /// 保存参数
        /// </summary>
        protected virtual void doSave()
        {
            // Both select-all flags start at 0 and are set back to 1 only when a group holds every
            // privilege in the pool.
            CurrentPrivilege.COMBO1SelAll = 0;
            CurrentPrivilege.COMBO2SelAll = 0;

            if (ComboType == LocalComboType.FIXED)
            {
                // For FIXED, the number of fixed members must equal ComboCount exactly; for
                // example, a count of 3 with 2 members is rejected.
                if (fixedList.Count != ComboCount)
                {
                    UserMessageBox.Error("固定组人员数量与组合人数不一致！", "错误");
                    return;
                }
            }
            else if (ComboType == LocalComboType.COMBO_1_N)
            {
                if (fixPerson == null)
                {
                    UserMessageBox.Error("固定人员信息不可为空！", "错误");
                    return;
                }
                if (group1List.Count <= 0 || group1List.Count > 10)
                {
                    UserMessageBox.Error("组1人员应该在10人以内！", "错误");
                    return;
                }
                // fixedList is cleared first, so after this it holds just the fixed person; a
                // failed save leaves it added in memory.
                fixedList.Clear();
                fixedList.Add(fixPerson);
            }
            else if (ComboType == LocalComboType.COMBO_N)
            {
                // A group 1 that holds the whole pool is saved with COMBO1SelAll = 1 and skips the
                // size check, so it may exceed 10; otherwise it needs 1 to 10 members.
                if (group1List.Count != totalList.Count)
                {
                    if (group1List.Count <= 0 || group1List.Count > 10)
                    {
                        UserMessageBox.Error("组1人员应该在10人以内！", "错误");
                        return;
                    }
                }
                else
                {
                    CurrentPrivilege.COMBO1SelAll = 1;
                }
            }
            else if (ComboType == LocalComboType.COMBO_N_N)
            {
                if (group1List.Count != totalList.Count)
                {
                    if (group1List.Count <= 0 || group1List.Count > 10)
                    {
                        UserMessageBox.Error("组1人员应该在10人以内！", "错误");
                        return;
                    }
                }
                else
                {
                    CurrentPrivilege.COMBO1SelAll = 1;
                }

                // Group 2 follows the same rule and sets COMBO2SelAll; any failed check returns
                // before the ID lists are written back.
                if (group2List.Count != totalList.Count)
                {
                    if (group2List.Count <= 0 || group2List.Count > 10)
                    {
                        UserMessageBox.Error("组1人员应该在10人以内！", "错误");
                        return;
                    }
                }
                else
                {
                    CurrentPrivilege.COMBO2SelAll = 1;
                }
            }

            // All three lists are written back for every type; groups that the type does not use
            // were already emptied by the visibility getters.
            CurrentPrivilege.comboFix = toIDList(fixedList);
            CurrentPrivilege.combo1 = toIDList(group1List);
            CurrentPrivilege.combo2 = toIDList(group2List);
            doSaveCombo();
        }


        /// <summary>
        /// The privilege goes to LocalDataManagement.update; on success the window closes, and on
        /// failure it stays open with the edits still on CurrentPrivilege.
        /// </summary>
        protected virtual void doSaveCombo()
        {
            if (LocalDataManagement.Instance.update(CurrentPrivilege))
            {
                UserMessageBox.Info("保存成功", "系统信息");
                Close();
            }
            else
            {
                UserMessageBox.Error("保存失败", "错误");
            }
        }
        #endregion



        /// <summary>
        /// Raising these names makes the view re-read the visibility getters, and those reads clear
        /// the groups that the current type does not use.
        /// </summary>
        public void updateVisibleInfo()
        {
            RaisePropertyChanged("ComboType");
            RaisePropertyChanged("ShowFixPerson");
            RaisePropertyChanged("FixGroup");
            RaisePropertyChanged("Group1");
            RaisePropertyChanged("Group2");
        }


        /// <summary>
        /// 组合人数
        /// </summary>
        public Byte ComboCount
        {
            get
            {
                // ComboCount reads and writes CurrentPrivilege.comboCount directly, so no separate
                // copy exists to keep in sync.
                return CurrentPrivilege.comboCount;
            }
            set
            {
                CurrentPrivilege.comboCount = value;
                RaisePropertyChanged("ComboCount");
            }
        }

        /// <summary>
        /// 组合类型
        /// </summary>
        public LocalComboType ComboType
        {
            get
            {
                return (LocalComboType)CurrentPrivilege.comboType;
            }
            set
            {
                // The enum is cast to a byte for storage; the getter casts it back, so only values
                // that fit in a byte round-trip.
                CurrentPrivilege.comboType = (Byte)value;
                updateVisibleInfo();
            }
        }

        /// <summary>
        /// 解锁类型
        /// </summary>
        public UnlockType UnlockType
        {
            get { return (UnlockType)CurrentPrivilege.unlockType; }
            set { CurrentPrivilege.unlockType = (Byte)value; RaisePropertyChanged("UnlockType"); }
        }

        private PriInfo _fixPerson;
    }
}
