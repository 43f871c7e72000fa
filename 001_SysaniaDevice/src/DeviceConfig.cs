/*
 * Loads the fingerprint reader settings from an INI file and decides which FingerBase reader the
 * application uses. init reads the port, capture interval and reader index, lets SerialPortConfig
 * load its own settings, then prepares the chosen reader; reset repeats that preparation later.
 * The reader is picked lazily and cached, so the first read of device fixes it for the process.
 * Each setter writes its change straight back to the same INI file.
 */
namespace Sysania.Device
{
    using DalsaVo;
    using Zallaro.Serial;
    using System;
    using System.Linq;
    using System.IO.Ports;
    using System.Text;
    using System.Net.Sockets;

    public class DeviceConfig
    {
        /// <summary>
        /// Single shared instance: the constructor is private, and the readers read fingerInter
        /// back through it.
        /// </summary>
        public static readonly DeviceConfig Instance = new DeviceConfig();

        private TuZComboDevice Tzdevice;

        private ZhizFinger zhiDevice;

        private FingerBase _device;

        private int _deviceIndex;

        private string fileName;

        private string _fingerCom;

        private int _fingerInter;

        private DeviceConfig()
        {
            Tzdevice = new TuZComboDevice();
            zhiDevice = new ZhizFinger();
        }


        /// <summary>
        /// Chosen once, on first read, from SerialPortConfig.instance.result; later changes to that
        /// flag do not swap the reader. When no Synochip module is configured, DeviceIndex picks
        /// the reader.
        /// </summary>
        public FingerBase device
        {
            get
            {
                // If this is read before SerialPortConfig.instance.init has run, the reader choice
                // is fixed on whatever result holds at that moment.
                if (_device == null)
                {
                    if (SerialPortConfig.instance.result)
                    {
                        _device = new SyChipDevice();
                    }
                    else
                    {
                        // DeviceIndex follows the settings list: 0 三合一指纹, 1 普通指纹, 2 中控指纹.
                        _device = _deviceIndex == 2 ? new ZKFS200() : fingerDevice;
                    }
                }
                return _device;
            }
        }

        public FingerBase fingerDevice
        {
            get
            {
                // Index 0 gives the combo reader, and any other value, including 2, gives the
                // ZhizFinger reader. Unlike device, this follows DeviceIndex changes at once.
                return _deviceIndex == 0 ? Tzdevice : zhiDevice;
            }
        }

        public void init(string fileName)
        {
            // Stored first because the FingerCom setter below writes to this file.
            this.fileName = fileName;
            _fingerCom = IniFileHelper.GetString("fingerDevice", "FingerCom", "COM1", fileName);
            string[] list = SerialPort.GetPortNames();
            // A saved port that is not present is replaced by the first present port, and the
            // replacement is saved; with no ports at all the saved name is kept. Example: saved
            // COM1 with COM3 and COM4 present writes COM3 back.
            if (list.Length > 0 && !list.Contains(_fingerCom))
            {
                FingerCom = list[0];
            }
            _fingerInter = IniFileHelper.GetInt("fingerDevice", "fingerInter", 1, fileName);
            _deviceIndex = IniFileHelper.GetInt("fingerDevice", "DeviceIndex", 0, fileName);
            SerialPortConfig.instance.init(fileName);
            if (SerialPortConfig.instance.result)
            {
                // For the Synochip module, init with the config file runs only when the reader
                // does not report itself open.
                if (!device.Open())
                {
                    device.init(fileName);
                }
            }
            else
            {
                // The other readers are initialised with the port name instead of the file.
                device.init(FingerCom);
            }
        }

        public void reset()
        {
            if (SerialPortConfig.instance.result)
            {
                device.init(fileName);
            }
            else
            {
                device.init(FingerCom);
            }
            // The ZhizFinger reader is re-initialised with the port on every reset, even when
            // another reader is active.
            zhiDevice.init(_fingerCom);
        }

        public int DeviceIndex
        {
            get
            {
                return _deviceIndex;
            }
            set
            {
                _deviceIndex = value;
                // Saved immediately, but a device that has already been chosen is not replaced.
                IniFileHelper.WriteInt("fingerDevice", "DeviceIndex", value, fileName);
            }
        }

        public string FingerCom
        {
            get
            {
                return _fingerCom;
            }
            set
            {
                _fingerCom = value;
                IniFileHelper.WriteString("fingerDevice", "FingerCom", value, fileName);
            }
        }

        public int fingerInter
        {
            get
            {
                return _fingerInter;
            }
            set
            {
                _fingerInter = value;
                IniFileHelper.WriteInt("fingerDevice", "fingerInter", value, fileName);
            }
        }
    }

}
