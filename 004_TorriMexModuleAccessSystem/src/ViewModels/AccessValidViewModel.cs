/*
 * Dialog model for the valid-day setting of 4G access controllers. The constructor loads the
 * devices reported for this setting and keeps those that resolve to FourGAccessDevice. It prefills
 * the form only when exactly one device remains. Saving sends the same value to each device in
 * order and closes the dialog once all of them succeed.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 设置全部在线4G门禁控制器的有效日；只有一台时显示它当前的设置。
    /// </summary>
    public class AccessValidViewModel : ChildWindowViewModelBase
    {
        private DelegateCommand _saveCommand;

        public AccessValidViewModel()
            : base(WindowNames.AccessValid)
        {
            DeviceManagement doDevice = new DeviceManagement();
            Devices = new List<FourGAccessDevice>();
            foreach (Device dev in doDevice.getAccessValidDevice())
            {
                // A device of another kind gives null from the 'as' cast and is skipped.
                FourGAccessDevice device = doDevice.getAccessDeviceBySid(dev.sid) as FourGAccessDevice;
                if (device != null)
                    Devices.Add(device);
            }
            Valid = new AccessValidVo();
            if (Devices.Count == 1)
                Valid.realData = Devices[0].getAccessValue();
        }

        public List<FourGAccessDevice> Devices { get; private set; }
        public AccessValidVo Valid { get; private set; }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null) _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        private void doSave()
        {
            foreach (FourGAccessDevice dev in Devices)
            {
                // Stops at the first failure; the controllers before it keep the new value, and a
                // retry sends the value to all of them again.
                if (!dev.updateAccessValid(Valid.realData))
                {
                    UserMessageBox.Error("命令执行失败", "错误");
                    return;
                }
            }
            UserMessageBox.Info("命令执行成功", "系统信息");
            Close();
        }
    }
}
