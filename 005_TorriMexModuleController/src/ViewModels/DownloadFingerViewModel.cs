using TorriMex.ServiceOperation.Device;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// Reuses the ImportDataViewModel flow to reset and reload fingerprints on one module of a
    /// device. The module number given at construction is passed to all three request hooks, so the
    /// busy check, the can-send check and the send all target that module. It is opened by the
    /// settings window's ResetFingerCommand with a value from 1 to 5.
    /// </summary>
    public class DownloadFingerViewModel : ImportDataViewModel
    {
        public DownloadFingerViewModel(AccessDevice device,byte mi)
            : base(device)
        {
            Mi = mi;
        }

        /// <summary>
        /// Module number used for every request this window makes; set once in the constructor.
        /// </summary>
        byte Mi;

        protected override bool IsDoingRequest()
        {
            return CurrentDevice.IsDoingFingerRequest(Mi);
        }

        protected override bool CanSendControl()
        {
            return CurrentDevice.CanSendFingerRequest(Mi);
        }

        protected override bool SendControl()
        {
            return CurrentDevice.resetFinger(Mi);
        }

        public override string Info
        {
            get
            {
                return "清空指纹库，并从服务器重新下载指纹，如果存储的指纹数量大，则很耗时。";
            }
        }

        /// <summary>
        /// A far longer wait than the access data download allows.
        /// </summary>
        public override int WaitTimeout
        {
            get
            {
                return 999999;
            }
        }

        /// <summary>
        /// Always returns true, whatever state the base class is in.
        /// </summary>
        protected override bool CanClose
        {
            get
            {
                return true;
            }
        }

        public override string OperationName
        {
            get
            {
                return "重新下载指纹";
            }
        }
    }
}
