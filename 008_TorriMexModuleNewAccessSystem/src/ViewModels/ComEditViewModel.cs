/*
 * Edits one access combination for a tunnel. doLoading fills the schedule, holiday and candidate
 * privilege lists for that tunnel, resolves the combo's stored member references into three
 * groups, then raises change notifications for the bound display strings. doSaveCombo stores the
 * combo and closes the window only when the store succeeds. totalList is filled before the member
 * references are resolved through getInfo.
 */
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class ComEditViewModel : Local.ViewModels.LocalComEditViewModel
    {


        public ComEditViewModel(ComboInfo currentPri)
            : base(currentPri)
        {

        }

        /// <summary>
        /// Always returns true, so this edit view turns on the base class's showDev option.
        /// </summary>
        public override bool showDev
        {
            get
            {
                return true;
            }
        }

        protected override void doLoading()
        {
            {
                // A placeholder goes first, with localIndex 0xff and the name 无, ahead of the
                // tunnel's real schedules; the holiday list below gets the same kind of entry.
                ScheduleInfo empty = new ScheduleInfo();
                empty.localIndex = 0xff;
                empty.name = "无";
                ScheduleList.Add(empty);
            }
            ScheduleQuery queryA = new ScheduleQuery();
            // The query filters are strings, so the numeric tunnel id is converted by
            // concatenating it with an empty string.
            queryA.tunnelId = CurrentPrivilege.tunnel.id + "";
            foreach (var item in ScheduleService.Instance.listAll(queryA))
            {
                ScheduleList.Add(item);
            }


            {
                HolidayInfo empty = new HolidayInfo();
                empty.localIndex = 0xff;
                empty.name = "无";
                HolidayList.Add(empty);
            }
            HolidayQuery queryB = new HolidayQuery();
            queryB.tunnelId = CurrentPrivilege.tunnel.id + "";
            foreach (var item in HolidayService.Instance.listAll(queryB))
            {
                HolidayList.Add(item);
            }

            PriQuery query = new PriQuery();
            query.tunnelId = CurrentPrivilege.tunnel.id + "";
            // Candidate privileges come from PriService.list, filtered by tunnel and by isCombo
            // set to "1".
            query.isCombo = "1";
            foreach (var item in PriService.Instance.list(query))
            {
                totalList.Add(item);
            }

            foreach (var item in CurrentPrivilege.combo1)
            {
                // References that getInfo cannot resolve come back null and are dropped, so a
                // group can be shorter than its stored list.
                PriInfo tempPri = getInfo(item);
                if (tempPri != null)
                {
                    group1List.Add(tempPri);
                }
            }
            foreach (var item in CurrentPrivilege.combo2)
            {
                PriInfo tempPri = getInfo(item);
                if (tempPri != null)
                {
                    group2List.Add(tempPri);
                }
            }
            foreach (var item in CurrentPrivilege.comboFix)
            {
                PriInfo tempPri = getInfo(item);
                if (tempPri != null)
                {
                    fixedList.Add(tempPri);
                }
            }
            // In COMBO_1_N mode only the first resolved fixed entry is kept, as fixPerson. For
            // example, comboFix resolving to [A, B] leaves fixPerson = A and an empty fixedList,
            // so B is not shown.
            if (ComboType == LocalComboType.COMBO_1_N && fixedList.Count > 0)
            {
                fixPerson = fixedList[0];
                fixedList.Clear();
            }
            // The display strings are refreshed only after all three lists are complete, and the
            // visible info is updated last.
            RaisePropertyChanged("FixString");
            RaisePropertyChanged("Group2String");
            RaisePropertyChanged("Group1String");
            updateVisibleInfo();
        }

        protected override Local.ViewModels.LocalSelectPriViewModel getSelect()
        {
            // The member picker opens with mutileSelect set to true, so several privileges can be
            // chosen at once.
            return getDialog<ViewModels.SelectPriViewModel>(new Unity.Resolution.ParameterOverride("mutileSelect", true));
        }

        protected override void doSaveCombo()
        {
            bool res = false;
            // A positive id means the combo already exists and is edited; an id of 0 or less is
            // treated as new and added.
            if (CurrentPrivilege.id > 0)
            {
                res = CurrentPrivilege.edit();
            }
            else
            {
                res = CurrentPrivilege.add();
            }
            if (res)
            {
                UserMessageBox.Info("保存成功", "系统信息");
                // The window closes only on success. On failure it stays open with an error, so
                // the user's edits are kept.
                Close();
            }
            else
            {
                UserMessageBox.Error("保存失败", "错误");
            }
        }
    }
}
