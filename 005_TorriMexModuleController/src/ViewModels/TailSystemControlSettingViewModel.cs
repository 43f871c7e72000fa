/*
 * Sends a door or system command to a tailgate access device. The constructor reloads the device
 * by sid and picks the door labels and visible door options from its tailgate type and the user's
 * rights. It also selects door A as the default. Seven bool properties act as a choice group, each
 * writing a code from 0x30 to 0x36 into Cmd.parm1 when set to true. ExcuteCommand sends the code
 * chosen last and reports the result.
 */
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.Module.User;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using Microsoft.Practices.Prism.Commands;
using System.Windows;

namespace TorriMex.Module.Controller.ViewModels
{
    public class TailSystemControlSettingViewModel : ChildWindowViewModelBase
    {
        private CmdInfo Cmd;
        private bool _doorA;
        private bool _doorB;
        private bool _doorC;
        private bool _doorD;
        private bool _turnon;
        private bool _turnoff;
        private bool _reset;
        public TailSystemControlSettingViewModel(AccessDevice device)
            : base(WindowNames.TailSystemControl)
        {
            Cmd = new CmdInfo();
            // Cmd works on the device fetched by this sid, not on the object passed in; the
            // fetched device's tailgateType decides the layout below.
            Cmd.device = new ServiceOperation.Device.DeviceManagement().getAccessDeviceBySid(device.sid);
            // Makes 0x30 the command to send until the user picks another option.
            DoorA = true;
            Cmd.cmdType = CmdType.LocalHostSpecial;
            // Two-door systems label A and B as outer and inner doors and hide C and D; any other
            // type shows A to D, except Anti_Theft, which hides D.
            if (((AccessDevice)Cmd.device).tailgateType == TailgateSystem.两道门)
            {
                DoorAName = "外门开";
                DoorBName = "内门开";
                DoorCVisibility = false;
                DoorDVisibility = false;
            }
            else
            {
                DoorAName = "A门开";
                DoorBName = "B门开";
                DoorCVisibility = true;
                DoorDVisibility = true;
                if (((AccessDevice)Cmd.device).tailgateType == TailgateSystem.Anti_Theft)//防盗门
                {
                    DoorDVisibility = false;
                }
            }
            // C and D stay shown only if the type allows them and UserVerify.Instance.Visible is
            // true; e.g. a type other than two-door or Anti_Theft, with Visible false, hides both.
            if (DoorCVisibility)
            {
                DoorCVisibility = OpenDoorVisible;
            }
            if (DoorDVisibility)
            {
                DoorDVisibility = OpenDoorVisible;
            }
        }
        public bool OpenDoorVisible
        {
            get
            {
                return UserVerify.Instance.Visible;
            }
        }
        public string DoorAName { get; private set; }
        public string DoorBName { get; private set; }
        /// <summary>
        /// These are set only in the constructor and raise no change event.
        /// </summary>
        public bool DoorCVisibility { get; private set; }
        public bool DoorDVisibility { get; private set; }
        public override string Title
        {
            get
            {
                if (Cmd.device == null)
                    return WindowNames.TailSystemControl;
                else
                    return ((DeviceBasic)Cmd.device).deviceName;
            }
        }

        public string TailTypeString
        {
            get
            {
                return ((AccessDevice)Cmd.device).tailgateTypeString;
            }
        }
        public bool DoorA
        {
            get
            {
                return _doorA;
            }

            set
            {
                _doorA = value;
                // Only a true value overwrites parm1, so the option turned on last decides the
                // code sent; DoorA to DoorD use 0x30 to 0x33.
                if (value)
                {
                    Cmd.parm1 = 0x30;
                }
                RaisePropertyChanged("DoorA");
            }
        }
        public bool DoorB
        {
            get
            {
                return _doorB;
            }

            set
            {
                _doorB = value;
                if (value)
                {
                    Cmd.parm1 = 0x31;
                }
                RaisePropertyChanged("DoorB");
            }
        }
        public bool DoorC
        {
            get
            {
                return _doorC;
            }

            set
            {
                _doorC = value;
                if (value)
                {
                    Cmd.parm1 = 0x32;
                }
                RaisePropertyChanged("DoorC");
            }
        }
        public bool DoorD
        {
            get
            {
                return _doorD;
            }

            set
            {
                _doorD = value;
                if (value)
                {
                    Cmd.parm1 = 0x33;
                }
                RaisePropertyChanged("DoorD");
            }
        }

        public bool TurnOn
        {
            get
            {
                return _turnon;
            }

            set
            {
                _turnon = value;
                if (value)
                {
                    // TurnOn, TurnOff and Reset continue the sequence with 0x34, 0x35 and 0x36.
                    Cmd.parm1 = 0x34;
                }
                RaisePropertyChanged("TurnOn");
            }
        }
        public bool TurnOff
        {
            get
            {
                return _turnoff;
            }

            set
            {
                _turnoff = value;
                if (value)
                {
                    Cmd.parm1 = 0x35;
                }
                RaisePropertyChanged("TurnOff");
            }
        }
        public bool Reset
        {
            get
            {
                return _reset;
            }

            set
            {
                _reset = value;
                if (value)
                {
                    Cmd.parm1 = 0x36;
                }
                RaisePropertyChanged("Reset");
            }
        }

        private DelegateCommand _excuteCommand;
        public DelegateCommand ExcuteCommand
        {
            get
            {
                if (_excuteCommand == null)
                {
                    _excuteCommand = new DelegateCommand(doExcuteCommand);
                }
                return _excuteCommand;
            }
        }

        private void doExcuteCommand()
        {
            // With no device, nothing is sent; otherwise the result of excuteCmd picks the success
            // or failure message.
            if (Cmd.device != null)
            {
                if (Cmd.excuteCmd())
                {
                    UserMessageBox.Info("命令发送成功", "系统信息");
                }
                else
                    UserMessageBox.Info("命令发送失败", "系统信息");
            }
        }
    }
}
