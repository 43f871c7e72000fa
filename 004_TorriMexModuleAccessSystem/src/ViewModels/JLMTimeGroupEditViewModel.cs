/*
 * Loads the JLMTimeGroupInfo list from the 4G device passed in and, on save, writes each entry
 * back against that device's sid.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 4G控制器上各卷帘门的时段组：启用、有效期和4个时段。
    /// </summary>
    public class JLMTimeGroupEditViewModel : ChildWindowViewModelBase
    {
        private FourGAccessDevice device;
        private DelegateCommand _saveCommand;

        public JLMTimeGroupEditViewModel(FourGAccessDevice fgDevice)
            : base(WindowNames.JLMTimeGroup)
        {
            device = fgDevice;
            // The device is kept in a field because saving needs its sid.
            TimeGroupList = fgDevice.getJLMTimeGroupList();
        }

        public List<JLMTimeGroupInfo> TimeGroupList { get; private set; }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null) _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        /// <summary>
        /// Updates run in list order and stop at the first failure, so groups before it are already
        /// written. MakeChange is set and the dialog closed only when every update succeeds.
        /// </summary>
        private void doSave()
        {
            foreach (JLMTimeGroupInfo group in TimeGroupList)
            {
                if (!group.update(device.sid))
                {
                    UserMessageBox.Error("保存出错", "错误");
                    return;
                }
            }
            MakeChange = true;
            UserMessageBox.Info("操作成功", "系统信息");
            Close();
        }
    }
}
