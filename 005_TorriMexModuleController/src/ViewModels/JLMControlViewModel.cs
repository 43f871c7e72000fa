/*
 * Lists the doors a device offers and sends a Remote_Control CmdInfo whose parm1 holds the chosen
 * action code and parm2 the door number. For a FourGAccessDevice the list comes from the
 * JLMLockerA–D flags; for other devices it comes from FingerDoors whose doorType value lies
 * between 11 and 14. Selecting a door recomputes parm2 through getDoorIndex, but for a 4G device
 * the execute step replaces parm2 with 7–10 for doors A–D. The constructor order matters: Cmd must
 * exist before the Unlock and Door setters write into it, and currentDev must be set before Door
 * calls getDoorIndex.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using System.Collections.ObjectModel;
using TorriMex.Module.Message;

namespace TorriMex.Module.Controller.ViewModels
{
    public class JLMControlViewModel : ChildWindowViewModelBase
    {
        private AccessDevice currentDev;
        private DoorType _door;
        private CmdInfo Cmd;
        private DelegateCommand _excuteCommand;
        private bool _unlock;
        private bool _doorclose;
        private bool _pause;

        public JLMControlViewModel(AccessDevice device)
            : base(WindowNames.JLMLockerControl)
        {
            // Cmd is created first because the Unlock setter below writes parm1 into it. Setting
            // Unlock to true makes 0x20 the default action.
            Cmd = new CmdInfo();
            Cmd.device = device;
            Unlock = true;
            Cmd.cmdType = CmdType.Remote_Control;
            DoorList = new ObservableCollection<Door>();
            // Must be assigned before Door is set at the end of the constructor, since the Door
            // setter calls getDoorIndex on it.
            currentDev = device;
            if (currentDev is FourGAccessDevice)
            {
                if (currentDev.JLMLockerA)
                    DoorList.Add(new Door(DoorType.door_A));
                if (currentDev.JLMLockerB)
                    DoorList.Add(new Door(DoorType.door_B));
                if (currentDev.JLMLockerC)
                    DoorList.Add(new Door(DoorType.door_C));
                if (currentDev.JLMLockerD)
                    DoorList.Add(new Door(DoorType.door_D));
            }
            else
            {//门列表
                foreach (Door door in device.FingerDoors)
                {
                    // Keeps only enum values strictly between 10 and 15. For example, value 12 is
                    // kept, while 10 and 15 are dropped.
                    int doorIndex = (int)door.doorType;
                    if (doorIndex > 10 && doorIndex < 15)
                        DoorList.Add(door);
                }
            }
            // With an empty list, Door is never set, so this constructor never assigns parm2.
            if (DoorList.Count > 0)
                Door = DoorList[0].doorType;
        }

        public DoorType Door
        {
            get
            {
                return _door;
            }
            set
            {
                _door = value;
                RaisePropertyChanged("Door");
                // Each selection rewrites parm2 from the device's index for that door. The
                // explicit byte cast truncates any value outside 0..255.
                Cmd.parm2 = (byte)currentDev.getDoorIndex(_door, false);


            }
        }
        public ObservableCollection<Door> DoorList { get; private set; }

        public override string Title
        {
            get
            {
                // Falls back to the window name when no device was supplied.
                if (Cmd.device == null)
                    return WindowNames.JLMLockerControl;
                else
                    return Cmd.device.deviceName;
            }
        }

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

        public bool Unlock
        {
            get
            {
                return _unlock;
            }
            set
            {
                _unlock = value;
                if (value)
                {
                    // The action setters write parm1 only when set to true, so parm1 keeps
                    // whichever of 0x20, 0x21 or 0x22 was set last.
                    Cmd.parm1 = 0x20;
                }
                RaisePropertyChanged("Unlock");
            }
        }
        public bool DoorClose
        {
            get
            {
                return _doorclose;
            }
            set
            {
                _doorclose = value;
                if (value)
                {
                    Cmd.parm1 = 0x21;
                }
                RaisePropertyChanged("DoorClose");
            }
        }
        //暂停
        public bool Pause
        {
            get
            {
                return _pause;
            }
            set
            {
                _pause = value;
                if (value)
                {
                    Cmd.parm1 = 0x22;
                }
                RaisePropertyChanged("Pause");
            }
        }

        /// <summary>
        /// Does nothing without a device. Otherwise it adjusts parm2 for 4G devices, requires a
        /// positive door number, then runs the command and reports the result.
        /// </summary>
        private void doExcuteCommand()
        {
            if (Cmd.device != null)
            {
                // For 4G devices, the value from the Door setter is replaced by fixed numbers:
                // door A gives 7, B gives 8, C gives 9 and D gives 10. Any other door type keeps
                // the setter's value.
                if (currentDev is FourGAccessDevice)
                {
                    if (_door == DoorType.door_A)
                    {
                        Cmd.parm2 = 7;
                    }

                    if (_door == DoorType.door_B)
                    {
                        Cmd.parm2 = 8;
                    }
                    if (_door == DoorType.door_C)
                    {
                        Cmd.parm2 = 9;
                    }
                    if (_door == DoorType.door_D)
                    {
                        Cmd.parm2 = 10;
                    }
                }

                // A zero or negative door number stops the send and asks the user to choose a
                // door.
                if (Cmd.parm2 <= 0)
                {
                    UserMessageBox.Error("请选择卷帘门", "错误");
                    return;
                }

                // The bool returned by excuteCmd selects the message, and both outcomes are shown
                // as info boxes.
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
