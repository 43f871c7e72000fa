/*
 * Holds the state of a child window that either adds a new intercom entry (IPPhone) to a device or
 * edits an existing one. The constructor takes two parallel lists from the caller: channel display
 * names for the UI and the matching CameraTunnel values. When adding, SaveCommand maps the chosen
 * name to its channel by index, checks the entry against the device and inserts it. When editing,
 * it only validates and updates. MakeChange becomes true only after a successful insert or update,
 * and PhoneViewModel reads it once the dialog returns. TestCommand publishes the unsaved entry
 * through the ShowPhone event.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using TorriMex.ServiceOperation.Camera;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.Common;
using TorriMex.Common.Events.Application;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Events;
using TorriMex.Module.User.ViewModels;
using TorriMex.Module.Message.ViewModels;
using System.Windows;
using TorriMex.Common.Converters;
using System.Windows.Controls;
using TorriMex.Common.CustomControl;
using TorriMex.ServiceOperation.Phone;

namespace TorriMex.Module.Controller.ViewModels
{
    public class AddPhoneViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Display name of the chosen channel. When adding, it must equal an entry of TunnelList or
        /// saving stops with an error.
        /// </summary>
        private string _selectTunnel;

        private Device currentDev;

        private IPPhone _currentCamera;


        private DelegateCommand<string> _changePasswordComman;

        private DelegateCommand _saveComman;

        private DelegateCommand _testComman;

        /// <summary>
        /// Starts empty and is replaced by the entry's Password as soon as the constructor assigns
        /// CurrentCamera.
        /// </summary>
        private string _showPassword = string.Empty;

        /// <summary>
        /// list and clist must have the same length and order, because doSave uses the index of a
        /// name in list to pick from clist. When add is true the camera argument is ignored and a
        /// fresh entry is built. When add is false, camera must not be null, since the
        /// CurrentCamera setter reads its Password.
        /// </summary>
        public AddPhoneViewModel(Device dev, List<string> list, bool add,IPPhone camera,List<CameraTunnel> clist)
            : base(WindowNames.AddPhone)
        {
            CameraList = new List<IPPhone>();
            cList = clist;
            if (add)
            {
                // Defaults for a new entry: port 8000, panel number 1, brand HUALAI.
                CameraList.Add(new IPPhone(dev) { Port = 8000, Tunnel = 1 ,
                brand = ServiceOperation.Phone.PhoneType.HUALAI});
                CurrentCamera = CameraList[0];
            }
            else
            {
                CameraList.Add(camera);
                CurrentCamera = CameraList[0];
            }
            currentDev = dev;
            TunnelList = list;
            // Preselects the first channel. An empty list leaves SelectTunnel null, and saving in
            // add mode then fails with the channel error.
            if (TunnelList.Count > 0)
            {
                _selectTunnel = TunnelList[0];

            }
            AddNew = add;
        }

        public bool AddNew { get; private set; }

        /// <summary>
        /// Set only after a successful insert or update. Callers use it as the dialog's result.
        /// </summary>
        public bool MakeChange { get; private set; }

        public string SelectTunnel
        {
            get
            {
                return _selectTunnel;
            }
            set
            {
                _selectTunnel = value;
                RaisePropertyChanged("SelectTunnel");
            }
        }

        public List<CameraTunnel> cList { get; private set; }

        public List<string> TunnelList { get; private set; }

        public List<string> OpenTypeList { get; private set; }

        public bool CanSelecTunnel { get; set; }

        public override string Title
        {
            get
            {
                return WindowNames.AddPhone + "-" + currentDev.deviceName;
            }
        }

        public List<IPPhone> CameraList { get; private set; }

        public IPPhone CurrentCamera
        {
            get
            {
                return _currentCamera;
            }
            set
            {
                _currentCamera = value;
                // Reads value.Password, so assigning null throws.
                ShowPassword = value.Password;
                RaisePropertyChanged("CurrentCamera");
            }
        }

        public DelegateCommand<string> ChangePasswordCommand
        {
            get
            {
                if (_changePasswordComman == null)
                {
                    _changePasswordComman = new DelegateCommand<string>(PasswordChanged);
                }
                return _changePasswordComman;
            }
        }

        private void PasswordChanged(string password)
        {
            // Writes the typed password straight into the entry before any save. ShowPassword is
            // not refreshed here.
            CurrentCamera.Password = password;
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveComman == null)
                {
                    _saveComman = new DelegateCommand(doSave);
                }
                return _saveComman;
            }
        }

        private void doSave()
        {
            // hasError returns a message, and any non-blank text blocks the save for both add and
            // edit.
            string str = CurrentCamera.hasError();
            if (!string.IsNullOrWhiteSpace(str))
            {
                UserMessageBox.Error(str, "错误");
                return;
            }
            if (AddNew)
            {
                // Finds the channel by the index of the chosen name in TunnelList. If SelectTunnel
                // is not in the list, an error is shown and nothing is saved.
                int tunnelIndex = TunnelList.IndexOf(SelectTunnel);
                if (tunnelIndex < 0)
                {
                    UserMessageBox.Error("请选择通道", "错误");
                    return;
                }
                // Example: with entries already on DEVICE and A, the lists hold B to F, and
                // picking the third name (index 2) gives D.
                _currentCamera.DeviceTunnel = cList[tunnelIndex];
                // The device-level check runs only after the channel is assigned, so it sees the
                // final channel.
                str = CurrentCamera.checkSetting(currentDev);
                if (string.IsNullOrWhiteSpace(str))
                {
                    if (CurrentCamera.insert(currentDev.sid))
                    {
                        MakeChange = true;
                        Close();
                    }
                    else
                    {
                        UserMessageBox.Error("增加失败", "错误");
                    }
                }
                else
                {
                    UserMessageBox.Error(str, "错误");
                }
            }
            else
            {
                // Editing skips the channel mapping and checkSetting, so the entry keeps its
                // existing channel.
                if (CurrentCamera.update())
                {
                    MakeChange = true;
                    Close();
                }
                else
                {
                    UserMessageBox.Error("更新失败", "错误");
                }
            }
        }

        public string ShowPassword
        {
            get
            {
                return _showPassword;
            }
            set
            {
                _showPassword = value;
                RaisePropertyChanged("ShowPassword");
            }
        }

        public DelegateCommand TestCommand
        {
            get
            {
                if (_testComman == null)
                {
                    _testComman = new DelegateCommand(doTest);
                }
                return _testComman;
            }
        }

        /// <summary>
        /// Opens the intercom window for the entry as it stands now, even when it has not been saved
        /// yet.
        /// </summary>
        private void doTest()
        {
            // Validation here uses the inherited Error property, not hasError, so it may accept or
            // reject different input than saving does.
            string str = Error;
            if (!string.IsNullOrWhiteSpace(str))
            {
                UserMessageBox.Error(str, "错误");
                return;
            }
            // Unlike PhoneViewModel.doOpenCamera, this neither sets the CALL state nor checks
            // IPPhoneCenterManagement.Enable.
            EventAggregator.GetEvent<ShowPhone>().Publish(_currentCamera);
        }
    }
}
