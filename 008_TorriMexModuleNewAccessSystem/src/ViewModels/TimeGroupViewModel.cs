/*
 * Server-backed editor for one time group. It reuses the local editor and replaces only its save
 * step. Saving checks the name, then validates the ranges with verifyFunction. It then adds or
 * updates the group through the model and closes only on success.
 */
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.Local.ViewModels;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    /// <summary>
    /// 时段编辑界面视图模型
    /// </summary>
    public class TimeGroupViewModel : LocalTimeGroupViewModel
    {
        public TimeGroupViewModel(NewTimeGroup current) : base(current)
        {
        }

        public override bool showName
        {
            get
            {
                return true;
            }
        }

        protected override void doSaveCurrentGroup()
        {
            if (CurrentGroup == null)
            {
                return;
            }
            int errorIdx = 0;
            bool isBig = false;
            bool flag = true;
            if (string.IsNullOrWhiteSpace(CurrentGroup.name))
            {
                UserMessageBox.Error("时段名称不可为空！", "错误");
                return;
            }
            // When isBig is true, range errorIdx starts at or after its own end. When it is false,
            // the range starts before the previous range ends.
            if (!verifyFunction(ref errorIdx, ref isBig))
            {
                if (isBig)
                {
                    UserMessageBox.Error("时段" + errorIdx + ",起始时间大于或等于结束时间", "错误");
                }
                else
                {
                    UserMessageBox.Error("时段" + errorIdx + ",起始时间小于前一段的结束时间", "错误");
                }
                return;
            }
            // An id of 0 is treated as a group not yet stored, so it is added; any other id
            // updates the existing group.
            if (CurrentGroup.id == 0)
            {
                flag = CurrentGroup.addGroup();
            }
            else
            {
                flag = CurrentGroup.update();
            }
            if (flag)
            {
                UserMessageBox.Info("操作成功", "系统信息");
                Close();
            }
            else
            {
                UserMessageBox.Error("操作失败", "错误");
            }
        }
    }
}
