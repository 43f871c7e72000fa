/*
 * Backs a child window that either creates a camera record for a device or edits an existing one.
 * In add mode the constructor offers three prefilled camera objects bound to the device and
 * preselects the first tunnel name; in edit mode it offers only the camera passed in. Save
 * validates the chosen camera, maps the selected tunnel name to the entry at the same position in
 * the CameraTunnel list, then inserts or updates and closes with MakeChange set on success. Test
 * validates and opens a preview dialog for the current camera.
 */
using System.Collections.Generic;
using DalsaVo;
using TorriMex.Common;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using Unity.Resolution;

namespace TorriMex.Module.Controller.ViewModels
{
    public class AddCameraViewModel : ChildWindowViewModelBase
    {
        private string _selectTunnel;
        /// <summary>
        /// list and clist are read as parallel lists: the position of a name in list picks the
        /// CameraTunnel at the same position in clist when saving. camera is used only when add is
        /// false, and list must be non-null because its Count is read.
        /// </summary>
        public AddCameraViewModel(Device dev, List<string> list, bool add, CameraBase camera,List<CameraTunnel> clist)
            : base(WindowNames.AddCamera)
        {
            CameraList = new List<CameraBase>();
            this.cList = clist;
            // In add mode each entry is a fresh object for dev with prefilled connection values,
            // so the user picks a camera kind and edits its fields; the first kind is shown.
            if (add)
            {
                CameraList.Add(new HikCamera(dev) {Port =8000,Tunnel =1 ,Username = "admin",Password = "12345"  });
                CameraList.Add(new DahuaCamera(dev) { Port = 37777, Tunnel = 0, Username = "admin", Password = "admin"  });
                CameraList.Add(new IPCamera(dev) {requestHoldSeconds = 60,Port = 1220 });
                CurrentCamera =CameraList[0];
            }
            else
            {
                CameraList.Add(camera);
                CurrentCamera = CameraList[0];
            }
            currentDev = dev;
            TunnelList = list;
            // With an empty tunnel list SelectTunnel stays null, and saving a new camera then
            // stops with the select-a-tunnel error.
            if (TunnelList.Count >0)
            {
                _selectTunnel = TunnelList[0];
            }
            OpenTypeList = new List<string>() {"两地开门","远程开门" };
            AddNew = add;
        }
        public bool AddNew { get; private set; }
        /// <summary>
        /// Set only after a successful insert or update, so the caller can tell whether anything
        /// was written.
        /// </summary>
        public bool MakeChange { get; private set; }
        
        private Device currentDev;
        private AccessTunnel currentTunnel;
        
        public string SelectTunnel
        {
            get { return _selectTunnel; }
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
                return WindowNames.AddCamera + "-" + currentDev.deviceName;
            }
        }
        public List<CameraBase> CameraList { get; private  set; } 
        private CameraBase _currentCamera;
        public CameraBase CurrentCamera
        {
            get { return _currentCamera; }
            set
            {
                _currentCamera = value;
                // The value must be non-null, since its Password is copied into ShowPassword for
                // display whenever the camera changes.
                ShowPassword = value.Password;
                RaisePropertyChanged("CurrentCamera");

            }
        }

        private DelegateCommand<string> _changePasswordComman;
        public DelegateCommand<string> ChangePasswordCommand
        {
            get
            {
                if (_changePasswordComman == null)
                {
                    _changePasswordComman = new DelegateCommand<string>(PasswordChanged );
                }
                return _changePasswordComman;
            }
        }

        /// <summary>
        /// Writes the typed password onto the current camera only; ShowPassword is not updated, so
        /// it keeps the value copied when the camera was selected.
        /// </summary>
        private void PasswordChanged(string password)
        {
            CurrentCamera.Password = password;
        }
        

        private DelegateCommand _saveComman;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveComman == null)
                {
                    _saveComman = new DelegateCommand(doSave );
                }
                return _saveComman;
            }
        }

        /// <summary>
        /// The camera's own hasError check runs first in both modes; the device check through
        /// checkSetting runs only for new cameras, after the tunnel has been assigned.
        /// </summary>
        private void doSave()
        {
            string error = CurrentCamera.hasError();
            if (!string.IsNullOrWhiteSpace(error))
            {
                UserMessageBox.Error(error, "错误");
                return;
            }
            if (AddNew)
            {
                
                // Example: with TunnelList ["A","B"] and SelectTunnel "B", index 1 picks cList[1];
                // a null or unknown name gives -1 and stops here.
                int tunnelIndex = TunnelList.IndexOf(SelectTunnel);
                if (tunnelIndex < 0)
                {
                    UserMessageBox.Error("请选择通道", "错误");
                    return;
                }
                _currentCamera.DeviceTunnel = cList[tunnelIndex];
                error = CurrentCamera.checkSetting(currentDev);
                if (string.IsNullOrWhiteSpace(error))
                {
                    // insert takes the device sid; on failure the window stays open so the user
                    // can try again.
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
                    UserMessageBox.Error(error, "错误");
                }
            }
            else
            {
                // Edit mode skips the tunnel and checkSetting steps, so the camera keeps whatever
                // DeviceTunnel it already had.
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

        private string _showPassword = string.Empty;
        public string ShowPassword
        {
            get { return _showPassword; }
            set
            {
                _showPassword = value;
                RaisePropertyChanged("ShowPassword");
            }
        }

        private DelegateCommand _testComman;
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
        /// Validates through the inherited Error text rather than the camera's hasError, then opens
        /// ShowCameraViewModel with the current camera passed as cb and auto set to false.
        /// </summary>
        private void doTest()
        {
            string error = Error;
            if (!string.IsNullOrWhiteSpace(error))
            {
                UserMessageBox.Error(error, "错误");
                return;
            }
            doShowDialog<ShowCameraViewModel>(new ParameterOverride("cb", _currentCamera),new ParameterOverride("auto",false));
        }
    }
}
