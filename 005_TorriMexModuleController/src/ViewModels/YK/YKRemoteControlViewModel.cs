/*
 * Backs a control window for one cabin device with two commands: a remote command whose first
 * parameter is set by three flags, and a parameter command that sends start and end hours for two
 * lights plus a temperature. The hour and temperature properties read and write a cabin device
 * record fetched in the constructor, and the parameter command copies those fields into its
 * parameters just before sending. Both commands go through doExcuteCommand, which sends only when
 * a device is set and reports the result.
 */
using TorriMex.Common; 
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;

namespace TorriMex.Module.Controller.ViewModels.YK
{
    public class YKRemoteControlViewModel : ChildWindowViewModelBase
    {
        private bool _remoteUnlock;
        /// <summary>
        /// Each of the three flags, when set true, writes its own code into RemoteCmd.parm1;
        /// setting one false changes nothing, so the last flag set true decides the code.
        /// </summary>
        public bool RemoteUnlock
        {
            get { return _remoteUnlock; }
            set
            {
                _remoteUnlock = value;
                if (value)
                    RemoteCmd.parm1 = 0;
                RaisePropertyChanged("RemoteUnlock");
            }
        }
        private bool _remoteLockClose;
        public bool RemoteLockClose
        {
            get { return _remoteLockClose; }
            set
            {
                _remoteLockClose = value;
                if (value)
                    RemoteCmd.parm1 = 7;
                RaisePropertyChanged("RemoteLockClose");
            }
        }

        private bool _reset;
        public bool Reset
        {
            get { return _reset; }
            set
            {
                _reset = value;
                if (value)
                    RemoteCmd.parm1 = 0xF;
                RaisePropertyChanged("Reset");
            }
        }

        /// <summary>
        /// Values are cast to byte, so e.g. 300 is stored as 44 and -1 as 255.
        /// </summary>
        public int Temperature
        {
            get { return cabinDevice.temperature; }
            set
            {
                cabinDevice.temperature =(byte) value;
                RaisePropertyChanged("Temperature");
            }
        }

        public string StartTime
        {
            // Formats an hour as "H:00" and pads it to five characters: lightStart 7 gives "7:00",
            // then "07:00".
            get { return string.Format("{0}:00", cabinDevice.lightStart).PadLeft(5, '0'); }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                    cabinDevice.lightStart = byte.Parse(value.Substring(0, 2));
                RaisePropertyChanged("StartTime");
            }
        }

        public string EndTime
        {
            get { return string.Format("{0}:00", cabinDevice.lightEnd).PadLeft(5, '0'); }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                    cabinDevice.lightEnd =byte.Parse(value.Substring(0, 2));
                RaisePropertyChanged("EndTime");
            }
        }
        public string TopStartTime
        {
            get { return string.Format("{0}:00", cabinDevice.topLightStart).PadLeft(5,'0'); }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                    cabinDevice.topLightStart = byte.Parse(value.Substring(0, 2));
                RaisePropertyChanged("TopStartTime");
            }
        }

        public string TopEndTime
        {
            get { return string.Format("{0}:00", cabinDevice.topLightEnd).PadLeft(5, '0'); }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                    cabinDevice.topLightEnd =byte.Parse(value.Substring(0, 2));
                RaisePropertyChanged("TopEndTime");
            }
        }

        public YKRemoteControlViewModel(YKCabinDevice device ) : base(WindowNames.YKCabinSystemControl)
        {
            RemoteCmd = new CmdInfo();
            ParameterCmd = new CmdInfo();
            ParameterCmd.device = device;
            ParameterCmd.cmdType = CmdType.CaSet;
            RemoteCmd.device = device;
            // Set after RemoteCmd exists, since the setter writes RemoteCmd.parm1; this makes
            // unlock the initial remote choice.
            RemoteUnlock = true;
            RemoteCmd.cmdType = CmdType.CACtrl2;
            TimeList = new ObservableCollection<string>();
            // 24 entries from "00:00" to "23:00", the same shape the time getters produce.
            for (int i = 0; i < 24; i++)
            {
                TimeList.Add(string.Format("{0}:00", i).PadLeft(5, '0'));
            }
            // as gives null if the fetched device is not a YKCabinDevice; the time and temperature
            // properties and the parameter command all read cabinDevice, so it must be non-null
            // before they are used.
            cabinDevice = new DeviceManagement().getCabinDeviceByDeviceId(device.sid) as YKCabinDevice;
        }

        public override string Title
        {
            get
            {
                // Falls back to the general cabin window name when no device is set.
                if (RemoteCmd.device == null)
                    return WindowNames.CabinSystemControl;
                return RemoteCmd.device.deviceName;
            }
           
        }

        public  ObservableCollection<string> TimeList { get; private set; }
        public ObservableCollection<string> HoldList { get; private set; }
        public ObservableCollection<string> SpecialList { get; private set; }
        public ObservableCollection<string> UnlocklList { get; private set; }
        YKCabinDevice cabinDevice;
        /// <summary>
        /// Overrides loading with an empty body, so this override runs none of the base class's
        /// loading steps.
        /// </summary>
        protected override void doLoading()
        {
        }
        CmdInfo RemoteCmd;
        CmdInfo ParameterCmd;
        private DelegateCommand _excuteRemoteCommand;
        public DelegateCommand ExcuteRemoteCommand
        {
            get
            {
                if (_excuteRemoteCommand == null)
                {
                    _excuteRemoteCommand = new DelegateCommand(doExcuteRemoteCommand);
                }
                return _excuteRemoteCommand;
            }
        }

        private void doExcuteRemoteCommand()
        {
            doExcuteCommand(RemoteCmd);
        }

        private DelegateCommand _excuteParameterCmd;
        public DelegateCommand ExcuteParameterCmd
        {
            get
            {
                if (_excuteParameterCmd == null)
                {
                    _excuteParameterCmd = new DelegateCommand(doExcuteParameterCmd);
                }
                return _excuteParameterCmd;
            }
        }

        private void doExcuteParameterCmd()
        {
            // Fields are copied at send time, so the values edited through the properties since
            // opening are what gets sent.
            ParameterCmd.parm1 = cabinDevice.lightStart;
            ParameterCmd.parm2 = cabinDevice.lightEnd;
            ParameterCmd.parm3 = cabinDevice.topLightStart;
            ParameterCmd.parm4 = cabinDevice.topLightEnd;
            ParameterCmd.parm5 = cabinDevice.temperature;
            doExcuteCommand(ParameterCmd);
        }
        void doExcuteCommand(CmdInfo Cmd)
        {
            
            // With no device nothing is sent and no message shows; both outcomes use the info box.
            if (Cmd.device != null )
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
