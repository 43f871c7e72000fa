/*
 * Backs a child window that registers a new controller device. The user picks a vendor type
 * through Brand, which sets the CheckCode, ShowCode and NewAccess flags for the view, and fills in
 * name, ID, IP, port and code. Most fields write straight through to the Device passed to the
 * constructor. AddNewCommand runs doAdd, which checks validation state and duplicate IPs, copies
 * the shared Device fields into a type-specific device object, applies that type's extra checks
 * and calls AddDevice. The window closes only when adding succeeds.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Common;
using TorriMex.Module.Controller.ViewModels.HY;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 增加控制器
    /// </summary>
    public class AddControllerViewModel : ChildWindowViewModelBase
    {
        private List<EnumerationMember> _Brandlist;
        /// <summary>
        /// Returns the same list instance as Brandlist.
        /// </summary>
        public List<EnumerationMember> Testlist
        {
            get { return _Brandlist; }
        }

        private bool _ShowCode;
        
        private bool _NewAccess;
        
        private DeviceTypeShow _deviceType;
        /// <summary>
        /// 厂商类型设备
        /// </summary>
        public List<EnumerationMember> Brandlist
        {
            get { return _Brandlist; }
        }
        /// <summary>
        /// 是否展示 输入校验码
        /// </summary>
        public bool ShowCode
        {
            get { return _ShowCode; }
            set
            {
                _ShowCode = value;
                RaisePropertyChanged("ShowCode");
            }
        }
        public bool NewAccess
        {
            get { return _NewAccess; }
            set
            {
                _NewAccess = value;
                RaisePropertyChanged("NewAccess");
            }
        }

        /// <summary>
        /// Returns an error text when MacDec is blank and an empty string otherwise; doAdd treats a
        /// blank result as success.
        /// </summary>
        private string checkCode() {
            if (string.IsNullOrWhiteSpace(MacDec))
            {
                return "验证码不可为空";
            }
            else
                return string.Empty;
        }
        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceTypeShow Brand
        {
            get { return _deviceType; }
            set
            {
                _deviceType = value;
                // Also stores the cast value on the shared device, so the device type follows the
                // selection.
                currentDevice.deviceType = (DeviceType)_deviceType;
                // Only HYDT turns on CheckCode, which matches doAdd, where only the HYDT branch
                // verifies MacDec.
                if (value == DeviceTypeShow.HYDT)
                {
                    CheckCode = true;
                }
                else { CheckCode = false; }
                // NewAccess and ShowCode are always set opposite to each other: NewAccess is true
                // only for the NewAccess type, and ShowCode is true for every other type.
                if (value == DeviceTypeShow.NewAccess)
                {
                    ShowCode = false;
                    NewAccess = true;
                }
                else
                {
                    ShowCode = true;
                    NewAccess = false;
                }
                RaisePropertyChanged("Brand");
            }
        }
        
        private bool _checkCode;
        /// <summary>
        /// 校验码开关
        /// </summary>
        public bool CheckCode
        {
            get { return _checkCode; }
            set
            {
                _checkCode = value;
                RaisePropertyChanged("CheckCode");
            }
        }

        /// <summary>
        /// 设备ID
        /// </summary>
        public string DevId
        {
            // Reads and writes the shared device directly, so the ID generated in the constructor
            // appears here.
            get { return currentDevice.devNo; }
            set {
                currentDevice.devNo = value;
                RaisePropertyChanged("DevId");
            }
        }
        private string _MacDec;
        /// <summary>
        /// MAC 验证码
        /// </summary>
        public string MacDec
        {
            get { return _MacDec; }
            set
            {
                _MacDec = value;
                RaisePropertyChanged("MacDec");
            }
        }
        private int _port;
        /// <summary>
        /// Kept only on the view model; doAdd copies it into the device object only in the
        /// NewAccess branch.
        /// </summary>
        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                RaisePropertyChanged("Port");
            }
        }

        /// <summary>
        /// 设备IP
        /// </summary>
        public string IP
        {
            get { return currentDevice.ipAddress; }
            set {
                currentDevice.ipAddress = value;
                RaisePropertyChanged(() => IP);
            }
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DevName
        {
            get { return currentDevice.deviceName; }
            set {
                currentDevice.deviceName = value;
                RaisePropertyChanged(() => DevName);
            }
        }

        private DeviceCommunicationModeType devCommModeType;
        /// <summary>
        /// 通讯方式
        /// </summary>
        public DeviceCommunicationModeType CommunicationMode
        {
            get { return devCommModeType; }
            set
            {
                devCommModeType = value;
                // Mirrors the enum onto the shared device as a byte; doAdd later copies it from
                // there for NewAccess devices.
                currentDevice.communicationMode = Convert.ToByte(devCommModeType);
            }
        }
        /// <summary>
        /// 设备
        /// </summary>
        public AddControllerViewModel(Device device)
            : base(WindowNames.AddController)
        {
            #region=========Brandlist==========
            _Brandlist = new List<EnumerationMember>();
            // The list holds two entries, HYDT and YKCabin, each labelled with the display name of
            // the matching DeviceType.
            _Brandlist.Add(new EnumerationMember() { Value = DeviceTypeShow.HYDT, Description = EnumToString.GetName(DeviceType.HYCabinet) });
            _Brandlist.Add(new EnumerationMember() { Value = DeviceTypeShow.YKCabin, Description = EnumToString.GetName(DeviceType.YKCabinet) });
            #endregion
            currentDevice = device;
            // The constructor overwrites any IP already on the passed-in device with a fixed
            // default.
            currentDevice.ipAddress = "192.168.1.100";

            // Registers the device's own check methods under the bound property names, so
            // validation of these three fields uses Device's rules.
            checkList.Add("DevId", currentDevice.checkDevNo);
            checkList.Add("DevName", currentDevice.checkDeviceName);
            checkList.Add("IP", currentDevice.checkIP);
            
            // Joins the last two digits of the year, the sum of month and day, and the sum of
            // minute and second, with no padding. For example, parts 24, 18 and 49 give "241849",
            // but parts 24, 5 and 3 give "2453", so the length varies and may not pass the
            // six-character YKCabin rule.
            currentDevice.devNo = string.Format("{0}{1}{2}", DateTime.Today.Year % 100, DateTime.Today.Month + DateTime.Today.Day, DateTime.Now.Minute + DateTime.Now.Second);
        }
        private Device currentDevice;

        #region==========添加指令==========
        private DelegateCommand _addNewCommand;
        public DelegateCommand AddNewCommand
        {
            get
            {
                if (_addNewCommand == null)
                {
                    // Created lazily on first access, then reused.
                    _addNewCommand = new DelegateCommand(doAdd);
                }
                return _addNewCommand;
            }
        }

        private void doAdd()
        {
            // Validation failures and a duplicate IP stop the add before any type-specific work.
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }
            if (currentDevice.ContainThisControllerIP(currentDevice.ipAddress)) {
                UserMessageBox.Error("IP已经存在于系统中", "错误");
                return;
            }

            bool success = false;
            if (_deviceType == DeviceTypeShow.HYDT)
            {
                // Copies name, region, IP and ID from the shared device into the vendor-specific
                // object that performs the add.
                HYCabinDevice dev = new HYCabinDevice();
                dev.deviceName = currentDevice.deviceName;
                dev.region = currentDevice.region;
                dev.ipAddress = currentDevice.ipAddress;
                dev.deviceId = currentDevice.devNo;
                // Checks for an existing controller twice, first by the ID derived from
                // getDeviceDid and then through added(), and shows the same message for either
                // match.
                if (dev.ContainThisController(dev.getDeviceDid()))
                {
                    UserMessageBox.Error("控制器已经存在于系统中", "错误");
                    return;
                }

                if (dev.added())
                {
                    UserMessageBox.Error("控制器已经存在于系统中", "错误");
                    return;
                }
                string check = checkCode();
                if (string.IsNullOrWhiteSpace(check))
                {
                    // Computes the expected code from the device ID with Security.EnText. The
                    // trimmed user input must equal it exactly, so surrounding whitespace is
                    // ignored but case and inner characters are not.
                    string localmac = Security.EnText(currentDevice.devNo, "hyxxx", 9999);
                    if (string.IsNullOrWhiteSpace(_MacDec) || _MacDec.Trim() != localmac)
                    {
                        UserMessageBox.Error("控制器校验码错误", "错误");
                        return;
                    }
                }
                else
                {
                    UserMessageBox.Error(check, "错误");
                    return;
                }
                success = dev.AddDevice();
            }

            else if (_deviceType == DeviceTypeShow.YKCabin)
            {
                YKCabinDevice dev = new YKCabinDevice();
                dev.deviceName = currentDevice.deviceName;
                dev.region = currentDevice.region;
                dev.ipAddress = currentDevice.ipAddress;
                dev.deviceId = currentDevice.devNo;
              
                // The ID must be exactly six characters and numeric only. Both checks run before
                // long.Parse, so the parse in the duplicate check gets digit-only input.
                if (dev.deviceId.Length != 6)
                {
                    UserMessageBox.Error("控制器ID一定为6位！", "错误");
                    return;
                }
                if (!RegexPlus.checkNumericOnly(dev.deviceId))
                {
                    UserMessageBox.Error("控制器ID仅支持数字！", "错误");
                    return;
                }
                if (dev.ContainThisController(long.Parse(dev.deviceId)))
                {
                    UserMessageBox.Error("控制器已经存在于系统中", "错误");
                    return;
                }
                success = dev.AddDevice();
            }
            else if (_deviceType == DeviceTypeShow.NewAccess)
            {
                NewAccessDevice dev = new NewAccessDevice();
                dev.deviceName = currentDevice.deviceName;
                dev.region = currentDevice.region;
                dev.port = Port;
                dev.ipAddress = currentDevice.ipAddress;
                // This type needs no user-entered ID. The ID is the IP address converted to an
                // unsigned integer and written out as decimal text, so two devices with the same
                // IP would get the same ID.
                dev.deviceId = TextUtils.ipToUnint(dev.ipAddress).ToString();
                dev.communicationMode = currentDevice.communicationMode;
                success = dev.AddDevice();
            }
            
            // Stays false when Brand holds a type with no branch here, so such a selection reports
            // a failed add.
            if (!success)
            {
                UserMessageBox.Error("增加失败", "错误");
                return;
            }
            else
            {
                // Closes the window only after a successful add; on any error the window stays
                // open so the user can correct the input.
                Close();
            }
        
            #endregion

        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Close()
        {
            // Adds no behaviour of its own and only delegates to the base close.
            base.Close();
        }
    }
}
