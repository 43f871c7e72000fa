/*
 * Backs the add-cabin child window. It wraps a passed-in HYCabinDevice, exposes its id, name and
 * IP for binding, and offers a choice between the HY cabin and YK cabin types. The constructor
 * seeds defaults and registers validation checks, and the Brand setter records the chosen type on
 * the device. AddNewCommand runs doAdd, which validates and checks for duplicates. It then either
 * adds the wrapped HY device after verifying the entered check code, or copies the fields into a
 * new YKCabinDevice and adds that; the window closes only on success.
 */
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Module.Controller.ViewModels.HY;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using System.Windows;
using System;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using TorriMex.Common;

namespace TorriMex.Module.Controller.ViewModels
{
	public class AddHYCabinViewModel : ChildWindowViewModelBase
	{
		/// <summary>
		/// Holds the two selectable types, where Value is the DeviceTypeShow that Brand receives
		/// and Description is the name of the matching DeviceType.
		/// </summary>
		List<EnumerationMember> _Brandlist = new List<EnumerationMember>();
        DeviceTypeShow _deviceType;
        private bool _checkCode;
        private HYCabinDevice currentDevice;
		/// <summary>
		/// The passed-in device is edited directly by the bound properties, so the caller's object
		/// ends up holding the entered values.
		/// </summary>
		public AddHYCabinViewModel(HYCabinDevice device):base(WindowNames.AddHYCabin)
		{
			_Brandlist.Add(new EnumerationMember(){ Value = DeviceTypeShow.HYCabinDevice, Description = EnumToString.GetName(DeviceType.HYCabinDevice)});
			_Brandlist.Add(new EnumerationMember(){ Value = DeviceTypeShow.YKCabin, Description = EnumToString.GetName(DeviceType.YKCabinDevice)});
			currentDevice = device;
            currentDevice.ipAddress = "192.168.1.100";
            // Registers the device's own check methods under the property names DevId, DevName and
            // IP for the base class validation.
            checkList.Add("DevId", currentDevice.checkDevNo);
            checkList.Add("DevName", currentDevice.checkDeviceName);
            checkList.Add("IP", currentDevice.checkIP);
            // Builds a default number from the two-digit year, then month plus day, then minute
            // plus second, with no padding, so the length varies; for example, parts 24, 18 and 47
            // give 241847.
            currentDevice.devNo = string.Format("{0}{1}{2}", DateTime.Today.Year % 100, DateTime.Today.Month + DateTime.Today.Day, DateTime.Now.Minute + DateTime.Now.Second);
        }

		/// <summary>
		/// Returns the same list as Brandlist.
		/// </summary>
		public List<EnumerationMember> Testlist
		{
			get  { return _Brandlist; }
		}
		public List<EnumerationMember> Brandlist
		{
			get  { return _Brandlist; }
		}
		/// <summary>
		/// Only tests that MacDec is not blank; an empty return means no error.
		/// </summary>
		private string checkCode()
		{
            if (string.IsNullOrWhiteSpace(MacDec))
            {
                return "验证码不可为空";
            }
			return string.Empty;
		}

		   public DeviceTypeShow Brand
        {
            get { return _deviceType; }
            set
            {
                _deviceType = value;
                // Uses a direct cast, so each DeviceTypeShow value must share its number with the
                // matching DeviceType.
                this.currentDevice.deviceType = (DeviceType)_deviceType;
                // CheckCode is true only for HY cabins, which are the only branch of doAdd that
                // verifies MacDec.
                if (value == DeviceTypeShow.HYCabinDevice)
                {
                    CheckCode = true;
                }
                else
                {
                    CheckCode = false;
                }
                RaisePropertyChanged("Brand");
            }
        }
        public bool CheckCode
        {
            get { return _checkCode; }
            set 
            { 
                _checkCode = value;
                RaisePropertyChanged("CheckCode");
            }
        }
        public string DevId
        {
            get
            {
                return currentDevice.devNo;
            }
            set
            {
                currentDevice.devNo = value;
                RaisePropertyChanged("DevId");
            }
        }
        /// <summary>
        /// Holds the entered check code on the view model rather than the device; it is only
        /// compared in the HY branch.
        /// </summary>
        private string _MacDec;
        public string MacDec
        {
            get { return _MacDec; }
            set 
            {
                _MacDec = value;
                RaisePropertyChanged("MacDec");
            }
        }
        public string IP
        {
            get { return currentDevice.ipAddress; }
            set
            {
                currentDevice.ipAddress = value;
                this.RaisePropertyChanged(() => IP);
            }
        }
        public string DevName
        {
            get { return currentDevice.deviceName; }
            set
            {
                currentDevice.deviceName = value;
                this.RaisePropertyChanged(() => DevName);
            }
        }

		private DelegateCommand _addNewCommand;
		/// <summary>
		/// Creates the command on first read and reuses it afterwards.
		/// </summary>
		public DelegateCommand AddNewCommand {
			get {
                if (_addNewCommand == null)
                {
					_addNewCommand = new DelegateCommand(doAdd);			
				}
				return _addNewCommand;
			}
			
		}

		void doAdd()
		{
			if(hasError)
			{
				UserMessageBox.Error(Error,"错误");
                return;
			}
			// Tests IP uniqueness for both types before branching.
			if(currentDevice.ContainThisControllerIP(currentDevice.ipAddress))
			{
				UserMessageBox.Error("IP已经存在于系统中","错误");
                return;
			}

            bool add = false;
            if(_deviceType == DeviceTypeShow.HYCabinDevice)
            {
                // Runs two separate duplicate checks, one by derived device id and one by the
                // device's added test, and either one stops the add.
                if (currentDevice.ContainThisController(currentDevice.getDeviceDid()))
                {
                    UserMessageBox.Error("控制器已经存在于系统中", "错误");
                    return;
                } 
                if (currentDevice.added())
                {
                    UserMessageBox.Error("控制器已经存在于系统中", "错误"); 
                    return;
                }
                string r = checkCode();
                if (string.IsNullOrWhiteSpace(r))
                {
                    // Derives the expected code from devNo with Security.EnText, and the trimmed
                    // input must equal it exactly.
                    string enCheckCode = Security.EnText(currentDevice.devNo,"CHECK_CODE_KEY",9999);
                    if (string.IsNullOrWhiteSpace(_MacDec) || _MacDec.Trim() != enCheckCode)
                    {
                        UserMessageBox.Error("控制器校验码错误", "错误");
                        return;
                    }
                }
                else
                {
                    UserMessageBox.Error(r,"错误");
                    return;
                }

               add = currentDevice.AddDevice();
            }
            else
            {
                // Saves YK cabins as a new YKCabinDevice built from the name, region, IP and
                // number typed into currentDevice.
                YKCabinDevice device = new YKCabinDevice();
                device.deviceName = currentDevice.deviceName;
                      device.region = currentDevice.region;
                          device.ipAddress = currentDevice.ipAddress;
                        device.deviceId = currentDevice.devNo;
                // Requires exactly six characters, all digits, before Convert.ToInt64 runs, so
                // letters never reach the conversion.
                if (device.deviceId.Length != 6)
                {
                    UserMessageBox.Error("控制器ID一定为6位！", "错误");
                    return;
                }
                if(!RegexPlus.checkNumericOnly(device.deviceId))
                {
                    UserMessageBox.Error("控制器ID仅支持数字！", "错误");
                    return;
                }

                if (device.ContainThisController(Convert.ToInt64(device.deviceId)))
                {
                    UserMessageBox.Error("控制器已经存在于系统中", "错误");
                    return;
                }
                add = device.AddDevice();
            }
			// A false result from AddDevice leaves the window open for another try.
			if(!add)
			{
				UserMessageBox.Error("增加失败","错误");
			}
            else
                Close();
		}
        public override void Close()
        {
            base.Close();
        }
	}
}
