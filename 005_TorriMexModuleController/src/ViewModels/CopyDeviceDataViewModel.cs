/*
 * Reuses the import dialog's request-and-wait flow to copy data between controllers. The user
 * first picks a source controller in a selection dialog, which is given the current device's sid.
 * SendControl then asks the current device to copy from that source's sid.
 */
using Microsoft.Practices.Prism.Commands;
using TorriMex.ServiceOperation.Device;
using Unity.Resolution;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 把另一台控制器的数据复制到当前控制器
    /// </summary>
    public class CopyDeviceDataViewModel : ImportDataViewModel
    {
        private DelegateCommand _selectCommand;

        public CopyDeviceDataViewModel(AccessDevice device)
            : base(device, WindowNames.CopyDeviceData)
        {
        }

        public DeviceBasic SourceDevice { get; private set; }

        public DelegateCommand SelectCommand
        {
            get
            {
                if (_selectCommand == null)
                    _selectCommand = new DelegateCommand(doSelect);
                return _selectCommand;
            }
        }

        private void doSelect()
        {
            // Whatever the selection dialog leaves in SelectedController, including null, replaces
            // any earlier choice.
            SourceDevice = doShowDialog<SelectControllerViewModel>(
                new ParameterOverride("type", SelectDeviceType.SelectAccessDeviceWithOutOneDevice),
                new ParameterOverride("args", new object[] { CurrentDevice.sid })).SelectedController;
            RaisePropertyChanged("SourceDevice");
        }

        protected override bool SendControl()
        {
            // No source counts as a failed send, so doStart shows the send-failure message and
            // stays idle.
            return SourceDevice != null && CurrentDevice.copyDataFromAnotherDevice(SourceDevice.sid);
        }

        public override string Info
        {
            get { return "请先选择源控制器，将源控制器的数据复制到当前控制器,此过程会持续几分钟，请耐心等待。"; }
        }

        public override string OperationName
        {
            get { return "复制控制器数据"; }
        }
    }
}
