/*
 * Drives one fingerprint enrolment for the given user on the configured device and shows the
 * device's progress messages in Info until a final success or error text replaces them.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.User;
using Sysania.Device;
using System.Threading;

namespace TorriMex.Module.User.ViewModels
{
    /// <summary>
    /// Records the user's fingerprint on the reader; the SyChip reader stores the template itself
    /// through addFingerAction, the others are read back and stored here.
    /// </summary>
    public class RecordFingerViewMode : ChildWindowViewModelBase
    {
        private UserInfo user;
        private string _info = "请录入指纹";

        public RecordFingerViewMode(UserInfo user)
            : base(WindowNames.RecordFinger)
        {
            this.user = user;
        }

        public string Info
        {
            get { return _info; }
            set
            {
                _info = value;
                RaisePropertyChanged("Info");
            }
        }

        protected override void doLoading()
        {
            base.doLoading();
            var device = DeviceConfig.Instance.device;
            // Each progress message from the device replaces Info.
            device.callback = s => Info = s;
            // recordFinger blocks, so it runs on a pool thread and the window stays responsive.
            // Info is set from that thread.
            ThreadPool.QueueUserWorkItem(s =>
            {
                string result = device.recordFinger(user.sid);
                // An empty string means success. The && chain reaches addUserFinger only after a
                // successful read on a non-SyChip device, and a false result from it becomes the
                // save-failure text.
                if (result == "" && !(device is SyChipDevice) && !UserManagement.Instance.addUserFinger(user.sid, device.getFingerData(user.sid)))
                    result = "保存失败！";
                Info = result == "" ? string.Format("用户 {0} 指纹录入成功", user.username) : result;
            });
        }

        public override void Close()
        {
            // Signals the shared device to stop before the window closes, since recordFinger may
            // still be running on the pool thread.
            DeviceConfig.Instance.device.changeStopState(true);
            base.Close();
        }
    }
}
