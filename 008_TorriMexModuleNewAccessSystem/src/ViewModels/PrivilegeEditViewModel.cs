/*
 * Backs the dialog that edits one access privilege (PriInfo) for a chosen tunnel. It fills the
 * schedule and holiday pick lists for that tunnel, checks the typed card number, and then adds or
 * edits the record. Setting CurrentControll reloads both lists, so the constructor, doLoading and
 * any later tunnel change all go through refreshAccessTunnelInfo. doSave validates the input,
 * resolves the card number and sets newCard. It then calls add when the privilege id is 0 and edit
 * otherwise, and successed and priIsModdified record the outcome for the caller.
 */
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Service;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.Module.Message;
using System.Collections.Generic;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class PrivilegeEditViewModel : TorriMex.Module.NewAccessSystem.Local.ViewModels.LocalPrivilegeEditViewModel
    {

        /// <summary>
        /// 空卡
        /// </summary>
        private bool emptyCard = false;

        /// <summary>
        /// Card number left on the privilege by the last doSave, or 0 when the card text was blank;
        /// the caller can read it after the dialog closes.
        /// </summary>
        public uint newCard { get; private set; }//生成的新卡号


        public PrivilegeEditViewModel(PriInfo currentPri) : base(currentPri) {

            // Assigning through the property already runs refreshAccessTunnelInfo, which reads
            // CurrentPrivilege, so the base constructor must have set CurrentPrivilege before this
            // line.
            CurrentControll = currentPri.tunnel;
            Name = currentPri.name;
            // A privilege with card number 0 has no card yet.
            if (CurrentPrivilege.cardNo == 0)
            {
                emptyCard = true;
            }

           
        }

        protected override void doLoading()
        {
            // Card 0 leaves CardNo as it is, so a privilege without a card does not show "0".
            if (CurrentPrivilege.cardNo > 0)
            {
                CardNo = CurrentPrivilege.cardNo.ToString();
            }
            refreshAccessTunnelInfo();

        }


        /// <summary>
        ///是否显示设备
        /// </summary>
        public override bool showDev
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 姓名是否可编辑
        /// </summary>
        public override bool NameEnable
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// 是否管理员
        /// </summary>
        public bool isAdmin
        {
            get
            {
                // Any adminNumber above 0 counts as admin; the setter below only ever writes 1 or
                // 0.
                if (CurrentPrivilege.adminNumber > 0)
                {
                    return true;
                }
                return false;
            }

            set
            {
                if (value == true)
                {
                    // The message warns that one access device holds at most two administrators
                    // and that setting more replaces one of them; the value is still set to 1
                    // after the notice.
                    UserMessageBox.Info("单个门禁设备只能设置两个管理员，当设置多个管理员时 将替换其中一个", "系统信息");
                    CurrentPrivilege.adminNumber = 1;
                }
                else
                {
                    CurrentPrivilege.adminNumber = 0;
                }
            }
        }

        /// <summary>
        /// doSave sets this to true whenever a tunnel is selected, before add or edit is tried, so
        /// it can be true even when the save failed.
        /// </summary>
        public bool priIsModdified { get; set; }

        public override bool CardEnable
        {
            get
            {
               
                return true;
            }
        }

        public void refreshAccessTunnelInfo()
        {
           
            //通道玩法和节假日玩法可以选无
                ScheduleList.Clear();
                HolidayList.Clear();
                
                
                
                ScheduleInfo nullSchedue = new ScheduleInfo();
                // localIndex 255 marks the placeholder entry named 无 (none).
                nullSchedue.localIndex = 255;
                nullSchedue.name = "无";
                ScheduleList.Add(nullSchedue);
                HolidayInfo nullHoliday = new HolidayInfo();
                nullHoliday.localIndex = 255;
                nullHoliday.name = "无";
                HolidayList.Add(nullHoliday);

                if (CurrentControll != null)
                {
                    ScheduleQuery query = new ScheduleQuery();
                    query.tunnelId = CurrentControll.id + "";
                    List<ScheduleInfo> scheduleList = ScheduleService.Instance.listAll(query);
                    foreach (ScheduleInfo item in scheduleList)
                    {
                        // When editing a privilege that has no schedule object attached yet, the
                        // stored schudeleId is matched against the tunnel's schedules. For
                        // example, schudeleId 3 attaches the listed item whose id is 3. A new
                        // privilege keeps whatever is already set.
                        if (!bAddNew && CurrentPrivilege.scheduInfo == null)
                            if (CurrentPrivilege.schudeleId == item.id)
                            {
                                CurrentPrivilege.scheduInfo = item;
                            }
                        
                        ScheduleList.Add(item);
                    }

                    HolidayQuery holidayQuery = new HolidayQuery();
                    holidayQuery.tunnelId = CurrentControll.id + "";
                    List<HolidayInfo> holidayList = HolidayService.Instance.listAll(holidayQuery);
                    foreach (HolidayInfo item in holidayList)
                    {
                        if (!bAddNew && CurrentPrivilege.holidayInfo == null)
                            if (CurrentPrivilege.holidayId == item.id)
                            {
                                CurrentPrivilege.holidayInfo = item;
                            }
                        HolidayList.Add(item);
                    }
                                        
                }

                // Anything still unresolved (no tunnel, no matching id, or a new privilege) falls
                // back to the placeholder, so both selections are non-null after a refresh.
                if (CurrentPrivilege.holidayInfo == null)
                {
                    CurrentPrivilege.holidayInfo = nullHoliday;
                }
                if (CurrentPrivilege.scheduInfo == null)
                {
                    CurrentPrivilege.scheduInfo = nullSchedue;
                }
                // Raised so bindings re-read the schedule and holiday objects attached to
                // CurrentPrivilege.
                this.RaisePropertyChanged("CurrentPrivilege");

        }



        private AccessTunnel _CurrentControll;
        public AccessTunnel CurrentControll
        {
            get
            {
                return _CurrentControll;
            }
            set
            {
                _CurrentControll = value;
                this.RaisePropertyChanged("CurrentControll");

                refreshAccessTunnelInfo();
            }
        }






        /// <summary>
        /// 是否保存成功
        /// </summary>
        public bool successed = false;

        protected override void doSave()
        {
            successed = false;
            // While the base view model reports an error, its Error text is shown and nothing is
            // saved.
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }

            uint cardNo = 0;
            // A privilege without a card is being given one. For example, CardNo "12345" parses to
            // 12345, which differs from the current 0, so cardExist is asked; if the number is
            // unused, the privilege and newCard both take 12345. Text that is not a uint, such as
            // "12a" or "-1", stops the save.
            if (emptyCard && !string.IsNullOrWhiteSpace(CardNo))
            {
                if (!uint.TryParse(CardNo, out cardNo))
                {
                    UserMessageBox.Error("卡号格式不正确", "错误");
                    return;
                }
                // The uniqueness check only runs when the number changed, so a privilege never
                // collides with its own card.
                if (CurrentPrivilege.cardNo != cardNo)
                    if (PriService.Instance.cardExist(cardNo))
                    {
                        UserMessageBox.Error("该卡号已经被他人使用", "错误");
                        return;
                    }
                            CurrentPrivilege.cardNo = cardNo;
                           
                            newCard = CurrentPrivilege.cardNo;

            }
            else
            {
                // In every other case a typed number replaces the card after the same checks and
                // clears emptyCard. A blank field sets the card to 0 and marks the privilege as
                // having no card again.
                if (!string.IsNullOrWhiteSpace(CardNo))
                {
                    if (!uint.TryParse(CardNo, out cardNo))
                    {
                        UserMessageBox.Error("卡号格式不正确", "错误");
                        return;
                    }
                    if (CurrentPrivilege.cardNo != cardNo)
                        if (PriService.Instance.cardExist(cardNo))
                        {
                            UserMessageBox.Error("该卡号已经被他人使用", "错误");
                            return;
                        }
                    CurrentPrivilege.cardNo = cardNo;
                    emptyCard = false;
                }
                else
                {
                    CurrentPrivilege.cardNo = 0;
                    emptyCard = true;
                }
                newCard = CurrentPrivilege.cardNo;
                
            }

            if (CurrentControll != null)
            {
                priIsModdified = true;
                // Id 0 means the privilege is not stored yet; only a new record takes its tunnelId
                // from the selected tunnel, while an existing one keeps its own.
                if (CurrentPrivilege.id == 0)
                {
                    CurrentPrivilege.tunnelId = CurrentControll.id;
                    if (CurrentPrivilege.add())
                    {
                        successed = true;
                        UserMessageBox.Info("增加成功", "系统信息");
                        // successed is set before Close runs, because Close checks it.
                        Close();
                    }
                    else
                    {
                        UserMessageBox.Error("增加失败", "错误");
                    }
                }
                else
                {
                    if (CurrentPrivilege.edit())
                    {
                        successed = true;
                        UserMessageBox.Info("更新成功", "系统信息");
                        Close();
                    }
                    else
                    {
                        UserMessageBox.Error("更新失败", "错误");
                    }

                }
            }
            else
            {
                UserMessageBox.Info("请选择控制器", "系统信息");
            }

        }



        public override void Close()
        {
            // After a successful save of a privilege that had no card and now has one, newCard
            // reports that number before the base class closes the dialog.
            if (successed && emptyCard && CurrentPrivilege.cardNo > 0)
            {
                newCard = CurrentPrivilege.cardNo;
            }
            base.Close();
        }

    }
}
