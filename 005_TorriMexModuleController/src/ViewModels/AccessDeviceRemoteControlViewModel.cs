/*
 * Provides a remote-control dialog for one access device. The constructor reloads the device by
 * its sid and prepares a basic command bound to it. The Show* and SmartIC properties expose flags
 * of that reloaded device to the view. CheckedCommand records the chosen control option and sets
 * the command's parm2, and RemoteCommand then sends the command with the chosen option as parm1. A
 * selection must happen before sending, because the selected type starts as none and sending with
 * none only shows an error.
 */
using TorriMex.Module.Message;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.Controller.ViewModels
{
   public class AccessDeviceRemoteControlViewModel : TorriMex.Common.ChildWindowViewModelBase
    {
        /// <summary>
        /// One command object is reused for every send: doCheck writes parm2 and doRemoteControl
        /// writes parm1, so values from the last selection remain until the next one.
        /// </summary>
        private CmdInfo cmd;

        public AccessDeviceRemoteControlViewModel(AccessDevice device)
            : base(WindowNames.RemoteControl)
        {
            
            // The device is fetched again by sid rather than using the passed instance, so the
            // title and every visibility flag read from the returned object.
            CurrentDevice = new DeviceManagement().getAccessDeviceBySid(device.sid);
            cmd = new CmdInfo();
            cmd.device = CurrentDevice;
            cmd.cmdType = CmdType.Basic;
        }

        public bool OpenDoorVisible
        {
            get
            {
                // Visibility comes from the shared user verification singleton, not from the
                // device.
                return User.UserVerify.Instance.Visible;
            }
        }


        public override string Title
        {
            get
            {
                return WindowNames.RemoteControl + "-" + CurrentDevice.deviceName;
            }
        }

        public bool ShowCash
        {
            get
            {
                return CurrentDevice.CashLocker;
            }
        }

        public bool ShowJLMA
        {
            get
            {
                return CurrentDevice.JLMLockerA;
            }
        }
        public bool ShowJLMB
        {
            get
            {
                return CurrentDevice.JLMLockerB;
            }
        }
        public bool ShowJLMC
        {
            get
            {
                return CurrentDevice.JLMLockerC;
            }
        }

        public bool ShowJLMD
        {
            get
            {
                return CurrentDevice.JLMLockerD;
            }
        }
        public bool ShowTail
        {
            get
            {
                // The tailgate controls are shown for any tailgate type except None.
                return CurrentDevice.tailgateType != TailgateSystem.None;
            }
        }

        public bool SmartIC
        {
            get
            {
                return CurrentDevice.SmartIC;
            }
        }
        public AccessDevice CurrentDevice
        {
            private set;
            get;
        }      
        /// <summary>
        /// Starts as none, which doRemoteControl treats as "nothing selected".
        /// </summary>
        private RemoteControlType type = RemoteControlType.none;

        private DelegateCommand<object> _checkCommand = null;
        public DelegateCommand<object> CheckedCommand
        {
            get
            {
                if (_checkCommand == null)
                    _checkCommand = new DelegateCommand<object>(doCheck);
                return _checkCommand;
            }
        }
        
        /// <summary>
        /// Accepts either a RemoteControlType value or a string of the form "x:n", and resets the
        /// selection to none for any other input.
        /// </summary>
        private void doCheck(object type)
        {    
           if(type is RemoteControlType)
           {
               this.type = (RemoteControlType)type;
               // parm2 is cleared first, so only a FourGAccessDevice gets a nonzero door index
               // from an enum selection.
               cmd.parm2 = 0;
               if (CurrentDevice is FourGAccessDevice)
               {
                   cmd.parm2 = CurrentDevice.getDoorIndexByRemoteControl((RemoteControlType)type);
               }
               else
               {
                   // On other devices, values 56 to 58 are shifted down by 4 before sending; for
                   // example, 57 is stored as 53, and every other value is kept as given.
                   int typeInt=(int)type;
                   if (typeInt >= 56 &&
                       typeInt <= 58)
                   {
                       this.type = (RemoteControlType)(typeInt - 4);
                   }
               }
           }
           else
           {
               // For a two-part string, the first part picks DoorKeepOpen when it is "1" and
               // DoorKeepClose otherwise, and the second part minus 4 becomes parm2; for example,
               // "1:6" gives DoorKeepOpen with parm2 2.
               string[] parts = type.ToString().Split(':');
               if (parts != null && parts.Length == 2)
               {
                   if (parts[0].Equals("1"))
                       this.type = RemoteControlType.DoorKeepOpen;
                   else
                       this.type = RemoteControlType.DoorKeepClose;
                   // int.Parse throws if the second part is not a number.
                   cmd.parm2 = (byte)(int.Parse(parts[1]) - 4);
               }
               else
                   this.type = RemoteControlType.none;
           }
        }
        
        private DelegateCommand _remoteCommand;
        public DelegateCommand RemoteCommand
        {
            get
            {
                if (_remoteCommand == null)
                {
                    _remoteCommand = new DelegateCommand(doRemoteControl);
                }
                return _remoteCommand;
            }
        }
        private void doRemoteControl()
        {
            // Refuses to send until doCheck has stored a selection, and shows an error message
            // instead.
            if (type == RemoteControlType.none)
            {
                TorriMex.Module.Message.UserMessageBox.Error("请选择一个命令", "错误");
                return;
            }
            // The enum value is sent as the command code, and the boolean returned by excuteCmd
            // chooses between the success message and the failure message.
            cmd.parm1 = (byte)type;
            if (cmd.excuteCmd())
            {
                UserMessageBox.Info("命令发送成功", "系统信息");
            }
            else
                UserMessageBox.Error("命令发送失败", "错误");
        }
    }
}
