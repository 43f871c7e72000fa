/*
 * Dialog view model for changing a device's IP address, built around the tree node it was opened
 * for. The constructor copies the device's name and address into bindable properties and registers
 * checkIp as the validator for "ipAddress". OK runs confirmationMsg, which writes the new address
 * to the device and calls updateIp, and then closes the window.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Commands;
namespace TorriMex.Module.MainFrame.ViewModels
{
    public class ChangeNewAccessIpViewModel : ChildWindowViewModelBase
    {
        Device device;
        public ChangeNewAccessIpViewModel(TreeViewModel node)
            : base(WindowNames.ChangeNewAccessIp)
        {
                CurrentNode = node;
                // For a region node only an error box is shown: device stays null and no validator
                // is registered.
                if (CurrentNode.data is ControllerRegion)
                {
                    Message.UserMessageBox.Error("请选择设备！", "错误");
                }
                
                else
                {
                    if (CurrentNode.data is Device) {
                        device = CurrentNode.data as Device;
                        devName = device.deviceName;
                        Ip = device.ipAddress;
                    }
                 
                    // Registers checkIp under the key "ipAddress" in the base class's checkList,
                    // matching the device field it validates.
                    checkList.Add("ipAddress", checkIp);
                
            }
        }
        /// <summary>
        /// Returns the duplicate-address message, or otherwise whatever device.checkIP returns for
        /// the candidate address.
        /// </summary>
        private string checkIp()
        {
            if (CurrentNode.Parent != null)
            {
                TreeViewModel regionNodeViewModel = CurrentNode.Parent as TreeViewModel;
                // Only other nodes under the same parent are compared. A sibling whose data is a
                // Device with exactly the same ipAddress string as Ip produces the duplicate
                // message; the same address elsewhere in the tree is not checked here.
                foreach (TreeViewModel node in regionNodeViewModel.Children)
                {
                    if (node != CurrentNode)
                    {
                        if (CurrentNode.data is Device && node.data is Device)
                        {
                            if ((node.data as Device).ipAddress == Ip) {
                                return "同一区域下不允许有相同IP结点";
                            }
                        }
                        
                    }

                }
            }
            // device.checkIP validates the device's own ipAddress, so Ip is written into it
            // temporarily. The finally block restores the old value even if checkIP throws,
            // leaving the device unchanged by validation.
            string oldIp = device.ipAddress;
            device.ipAddress = Ip;
            try
            {
         return   device.checkIP();
            }
            finally
            {
                device.ipAddress = oldIp;
            }
            
        }
        public string devName { get; set; }
        public string Ip { get; set; }
  

        DelegateCommand _reIpCommand;
        /// <summary>
        /// The command is created on first access and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public DelegateCommand ReIpCommand
        {
            get
            {
                if (_reIpCommand == null)
                    _reIpCommand = new DelegateCommand(doReIp);
                return _reIpCommand;
            }
        }
        void doReIp()
        {
        }

        DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(this.doCancel);
                }
                return _cancelCommand;
            }
        }

        public void doCancel()
        {
            this.Close();
        }

        DelegateCommand _okCommand;
        public DelegateCommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new DelegateCommand(doOk);
                return _okCommand;
            }
        }
        public void doOk()
        {
            // The window closes after confirmationMsg whether or not it reported an error.
            confirmationMsg();
            this.Close();
        }
        public void confirmationMsg()
        {
            // hasError and Error come from the base class's validation. When they are set, no
            // update is attempted.
            if (hasError)
            {
                Message.UserMessageBox.Error(this.Error, "错误");
            }

            else
            {
                bool isIpChanged = false;
             
                    // The new IP is assigned to the device before updateIp is called, and the
                    // previous value is restored if the update reports failure.
                    string oldIp = device.ipAddress;
                    device.ipAddress = Ip;
                    isIpChanged = device.updateIp();
                    if (!isIpChanged)
                    {
                        device.ipAddress = oldIp;
                        Message.UserMessageBox.Error("IP修改失败！", "错误");
                    }
            } 
        }
        public void cancelTheProcess()
        { 
        
        }
        TreeViewModel  CurrentNode; 
    }

}
