/*
 * Lets the user pick one of four remote actions for an access device through bool properties, then
 * send it. Setting a property to true records the matching RemoteControlType, and picks the CS4
 * variant when the device is a FourGAccessDevice. The execute command sends whatever type was
 * recorded last through the device and shows the outcome in a message box. The setters and the
 * command share only the type field, so the last option switched on wins, and switching an option
 * off leaves the recorded type as it was.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using System.Collections.ObjectModel;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Cmd;

namespace TorriMex.Module.Controller.ViewModels
{
    public class ICSmartControlViewModel : ChildWindowViewModelBase
    {
        private AccessDevice currentDev;
        private DelegateCommand _excuteCommand;
        private bool _unlock;
        private bool _keepOpen;
        private bool _doorclose;
        private bool _reset;
        /// <summary>
        /// Starts at None, so executing before any option is chosen shows an error instead of
        /// sending. Each setter overwrites it: Unlock=true then Reset=true leaves CSReset, or
        /// CS4Reset on a 4G device.
        /// </summary>
        private RemoteControlType type = RemoteControlType.None;

        public ICSmartControlViewModel(AccessDevice device)
            : base(WindowNames.ICSmartLockerControl)
        {
            currentDev = device;
        }

        public ObservableCollection<Door> DoorList { get; private set; }

        public override string Title
        {
            get
            {
                return currentDev.deviceName;
            }
        }


        public DelegateCommand ExcuteCommand
        {
            get
            {
                if (_excuteCommand == null)
                {
                    // Created on first access and cached, so every binding gets the same command
                    // instance.
                    _excuteCommand = new DelegateCommand(doExcuteCommand);
                }
                return _excuteCommand;
            }
        }

        //远程开锁
        public bool Unlock
        {
            get
            {
                return _unlock;
            }
            set
            {
                _unlock = value;
                // Only a true value changes the recorded type. The type test on the device chooses
                // between the CS4 and CS command families.
                if (value)
                {
                    if(currentDev is FourGAccessDevice)
                        type = RemoteControlType.CS4Unlock;
                    else
                        type = RemoteControlType.CSUnlock;
                }
                RaisePropertyChanged("Unlock");
            }
        }
        //保持开门
        public bool KeepOpen
        {
            get
            {
                return _keepOpen;
            }
            set
            {
                _keepOpen = value;
                if (value)
                {
                    if (currentDev is FourGAccessDevice)
                        type = RemoteControlType.CS4Open;
                    else
                        type = RemoteControlType.CSOpen;
                }
                RaisePropertyChanged("KeepOpen");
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
                    if (currentDev is FourGAccessDevice)
                        type = RemoteControlType.CS4Close;
                    else
                        type = RemoteControlType.CSClose;
                }
                RaisePropertyChanged("DoorClose");
            }
        }
        //复位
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
                    if (currentDev is FourGAccessDevice)
                        type = RemoteControlType.CS4Reset;
                    else
                        type = RemoteControlType.CSReset;
                }
                RaisePropertyChanged("Reset");
            }
        }

        /// <summary>
        /// Does nothing when no device was given. Otherwise it stops with an error while type is
        /// still None, or sends the type and reports success or failure from the bool that
        /// sendRemoteCommand returns.
        /// </summary>
        private void doExcuteCommand()
        {
            if (currentDev != null)
            {
                if (type == RemoteControlType.None)
                {
                    UserMessageBox.Error("请选择控制命令", "错误");
                    return;
                }

                if (currentDev.sendRemoteCommand(type))
                {
                    UserMessageBox.Info("命令发送成功", "系统信息");
                }
                else
                    UserMessageBox.Error("命令发送失败", "错误");
            }
        }

    }
}
