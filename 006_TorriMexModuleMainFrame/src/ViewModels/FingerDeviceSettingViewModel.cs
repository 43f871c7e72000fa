/*
 * Lets the user pick the fingerprint device type and serial port, writing each choice into
 * DeviceConfig.Instance as soon as it is made. The starting values are read from DeviceConfig when
 * the view model is built. SaveCommand calls DeviceConfig.Instance.reset and then closes the
 * window.
 */
using System;
using System.Collections.Generic;
using TorriMex.Common;
using Microsoft.Practices.Prism.Commands;
using Sysania.Device;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class FingerDeviceSettingViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// This field backs SaveCommand, despite its name.
        /// </summary>
        DelegateCommand _adduserCommand;

        /// <summary>
        /// Seeded from DeviceConfig.Instance.DeviceIndex at construction. The setter writes back at
        /// once, so closing without saving still keeps the change.
        /// </summary>
        public int _currentDevice = DeviceConfig.Instance.DeviceIndex;
        public int CurrentDeivce
        {
            get { return _currentDevice; }
            set
            {
                _currentDevice = value;

                DeviceConfig.Instance.DeviceIndex = value;
                RaisePropertyChanged("CurrentDeivce");

            }
        }

        public List<String> comList { get; private set; }

        public List<String> deviceList { get; private set; }
        string _CurrentCom = DeviceConfig.Instance.FingerCom;
        public string CurrentCom
        {
            get { return _CurrentCom; }
            set
            {
                _CurrentCom = value;

                DeviceConfig.Instance.FingerCom = value;
                RaisePropertyChanged("CurrentCom");
            }
        }
        public FingerDeviceSettingViewModel()
            : base(WindowNames.FingerDeviceSetting)
        {
            comList = new List<string>();
            // i runs from 1 to 16, giving COM1 through COM16.
            for (int i = 1; i < 17; i++)
            {
                comList.Add(string.Format("COM{0}", i));
            }
            deviceList = new List<string>() { "三合一指纹", "普通指纹","中控指纹" };

        }


        public DelegateCommand SaveCommand
        {
            get
            {
                if (_adduserCommand == null)
                {
                    _adduserCommand = new DelegateCommand(doSave);
                }
                return _adduserCommand;
            }
        }
        void doSave()
        {
            DeviceConfig.Instance.reset();
            Close();
        }
    }
}
