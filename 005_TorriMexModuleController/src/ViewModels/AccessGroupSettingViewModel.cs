/*
 * Edits the access group of one device. The group is loaded by the device's sid when the window is
 * built, the view edits it through the group property, and SaveCommand writes it back, closing the
 * window only if the update succeeds.
 */
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.Controller.ViewModels
{
    public class AccessGroupSettingViewModel : TorriMex.Common.ChildWindowViewModelBase
    {
        private DeviceManagement doDevice = new DeviceManagement();
        public AccessGroupSettingViewModel(AccessDevice device)
            : base(WindowNames.AccessGroup)
        {
            CurrentDevice = device;
            // The group is loaded once here, and later edits change this instance until doSave
            // sends it.
            group = doDevice.getAccessGroup(device.sid);
        }
        public override string Title
        {
            get
            {
                // Without a device, the title falls back to the generic device-setting window
                // name.
                if (CurrentDevice == null)
                    return WindowNames.DeviceSetting;
                return CurrentDevice.deviceName;
            }
        }
        public AccessDevice CurrentDevice;
        public AccessGroup group
        {
            private set;
            get;
        }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }
        /// <summary>
        /// A null group makes saving do nothing. On a failed update the window stays open and shows
        /// an error, so the user can retry.
        /// </summary>
        private void doSave()
        {
            if(group != null)
            {
                if (group.update())
                {
                    Close();
                }
                else
                {
                    UserMessageBox.Error("保存出错", "错误");
                }
            }
        }

    }
}
