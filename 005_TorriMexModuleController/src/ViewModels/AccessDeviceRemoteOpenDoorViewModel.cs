/*
 * Provides a remote door-opening dialog for one access device, set up the same way as the
 * remote-control dialog: the device is reloaded by sid, and one basic command is bound to it. The
 * door-name and Show* properties decide which doors the view offers, based on the device's
 * tailgate type and locker flags. CheckedCommand turns the chosen door into a command type and a
 * parm2 door index, using different rules for FourGAccessDevice and for other devices.
 * RemoteCommand sends the command and refuses to do so while no door has been chosen.
 */
using TorriMex.Module.Message;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.Controller.ViewModels
{
    public class AccessDeviceRemoteOpenDoorViewModel : TorriMex.Common.ChildWindowViewModelBase
    {
         private CmdInfo cmd;

         public AccessDeviceRemoteOpenDoorViewModel(AccessDevice device)
            : base(WindowNames.RemoteOpenDoor)
        {
            
            CurrentDevice = new DeviceManagement().getAccessDeviceBySid(device.sid);
            cmd = new CmdInfo();
            cmd.device = CurrentDevice;
            cmd.cmdType = CmdType.Basic;
        }
        /// <summary>
        /// A Two tailgate system labels doors A and B with a different pair of dictionary keys than
        /// other systems; either way, the text comes from the shared DicManagement lookup.
        /// </summary>
        public string DoorAName
        {
            get
            {
                if (CurrentDevice.tailgateType == TailgateSystem.Two)
                    return TorriMex.ServiceOperation.DicManagement.Instance.getName("外门");
                else
                    return TorriMex.ServiceOperation.DicManagement.Instance.getName("A门");
            }
        }
        public string DoorBName
        {
            get
            {
                if (CurrentDevice.tailgateType == TailgateSystem.Two)
                    return TorriMex.ServiceOperation.DicManagement.Instance.getName("内门");
                else
                    return TorriMex.ServiceOperation.DicManagement.Instance.getName("B门");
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

        public bool SmartIC
        {
            get
            {
                return CurrentDevice.SmartIC;
            }
        }

        public bool ShowJLMD
        {
            get
            {
                return CurrentDevice.JLMLockerD;
            }
        }

        public bool ShowSmart
        {
            get
            {
                return CurrentDevice.SmartLocker;
            }
        }

        /// <summary>
        /// The three tailgate flags are nested: ShowTwo holds for any tailgate other than None,
        /// ShowThree for Three or Four, and ShowFour only for Four.
        /// </summary>
        public bool ShowTwo
        {
            get
            {
                return CurrentDevice.tailgateType != TailgateSystem.None;
            }

        }

        public bool ShowThree
        {
            get
            {
                return CurrentDevice.tailgateType == TailgateSystem.Four || CurrentDevice.tailgateType == TailgateSystem.Three;
            }
        }
        public bool ShowFour
        {
            get
            {
                return CurrentDevice.tailgateType == TailgateSystem.Four;
            }
        }
        public AccessDevice CurrentDevice
        {
            private set;
            get;
        }      
        /// <summary>
        /// Stays none until doCheck runs; doCheck never sets it back to none.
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
        /// Accepts either a RemoteControlType value or a value whose text is a number, and branches
        /// first on whether the device is a FourGAccessDevice.
        /// </summary>
        private void doCheck(object type)
        {
            if (CurrentDevice is FourGAccessDevice)
            {
                if (type is RemoteControlType)
                {
                    this.type = (RemoteControlType)type;
                    // On a FourGAccessDevice, an enum selection takes its door index from the
                    // device's own mapping for that type.
                    cmd.parm2 = CurrentDevice.getDoorIndexByRemoteControl((RemoteControlType)type);
                }
                else
                {
                    this.type = RemoteControlType.DoorAOpen;
                    // A numeric selection on a FourGAccessDevice always sends DoorAOpen, with
                    // parm2 set to the number minus 4; for example, "6" gives parm2 2. int.Parse
                    // throws on non-numeric text.
                    cmd.parm2 = (byte)(int.Parse(type.ToString()) - 4);
                }
                
            }
            else
            {
                if (type is RemoteControlType)
                {

                    this.type = (RemoteControlType)type;
                    // On other devices, DoorAOpenAndV1 is replaced by DoorAOpenOnly, and parm2 is
                    // fixed at 0 for every enum selection.
                    if (this.type == RemoteControlType.DoorAOpenAndV1)
                    {
                        this.type = RemoteControlType.DoorAOpenOnly;
                    }
                    cmd.parm2 = 0;

                }
                else
                {
                    this.type = RemoteControlType.DoorAOpen;
                    // On other devices, a numeric selection is cast to DoorType and converted to a
                    // door index by the device, with false passed as the second argument.
                    cmd.parm2 = CurrentDevice.getDoorIndex((DoorType)int.Parse(type.ToString()),false);
                }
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
            // Guards against sending before any door is chosen.
            if (type == RemoteControlType.none)
            {
                TorriMex.Module.Message.UserMessageBox.Error("请选择一个门", "错误");
                return;
            }
            // The chosen type is sent as parm1, and the result of excuteCmd picks the message
            // shown.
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
