/*
 * Server-backed time group list. It reuses the local management view model but overrides its grid
 * actions with TimeGroupService calls and the model's delete. New groups open in the time group
 * dialog with two enabled ranges preset. Edit and delete act on the selected row, and refresh
 * reloads every group using a null query.
 */
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.Local.ViewModels;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Unity;
using Unity.Resolution;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class TimeGroupManagementViewModel : LocalTimeGroupManagementViewModel
    {
        public TimeGroupManagementViewModel() : base()
        {
        }
        public override bool doAddItem()
        {
            NewTimeGroup info = new NewTimeGroup();
            // The default bounds are 9, 18, 20 and 23, each shifted left 16 bits; for example, 9
            // << 16 = 589824.
            info.time1Start = 9 << 16;
            info.time1End = 18 << 16;
            info.time2Start = 20 << 16;
            info.time2End = 23 << 16;
            info.unlockType1 = UnlockType.Enable;
            info.unlockType2 = UnlockType.Enable;
            doShowDialog<TimeGroupViewModel>(new ParameterOverride("current", info));
            return true;
        }

        public override bool doDeleteItem()
        {
            NewTimeGroup del = getCurrentItem<NewTimeGroup>();
            if (del != null && UserMessageBox.Confirm("确定要删除该时段吗？", "系统信息"))
            {
                // Returns the delete result. With no row selected, or if the prompt is declined,
                // it returns false.
                return del.delete();
            }
            return false;
        }

        public override bool doSaveItem()
        {
            NewTimeGroup update = getCurrentItem<NewTimeGroup>();
            if (update != null)
            {
                doShowDialog<TimeGroupViewModel>(new ParameterOverride("current", update));
                return true;
            }
            return false;
        }

        public override void doRefresh()
        {
            _dataList.Clear();
            foreach (var item in TimeGroupService.Instance.listAll(null as NewTimeGroupQuery))
            {
                _dataList.Add(item);
            }
        }
    }
}
