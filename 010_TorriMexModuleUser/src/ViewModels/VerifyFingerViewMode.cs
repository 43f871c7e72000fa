/*
 * Verifies a fingerprint for the logged-in user in a child window, accepting either that user's
 * own finger or that of a user allowed to verify for others. InitCommand opens the device and
 * starts a thread-pool loop of up to three recognition attempts, which sets OK and records who
 * verified in EnvironmentInfo.sepcialRemoteUsername. The cancel and closeOk flags are shared
 * between the UI thread and that loop. A close request first stops the device and sets cancel, and
 * the window really closes only after the loop has finished and set closeOk.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.User; using Sysania.Device;
using Microsoft.Practices.Prism.Commands;
using System.Threading;


namespace TorriMex.Module.User.ViewModels
{
    public class VerifyFingerViewMode : ChildWindowViewModelBase
    {
        private DelegateCommand _userEditCommand;
              
        private DelegateCommand _keyUpCommand;

        private UserManagement doUser=UserManagement.Instance;
        public VerifyFingerViewMode()
            : base(WindowNames.VerifyFinger)
        {
        }

        private bool cancel=false;

        private bool closeOk = false;

        public string currentVerifyUserId
        {
            get;
            private set;
        }

        public bool OK
        {
            get;
            private set;
        }

        public DelegateCommand SaveUserCommand
        {
            get
            {
                if (_userEditCommand == null)
                {
                    _userEditCommand = new DelegateCommand(editUser);
                }
                return _userEditCommand;
            }
        }
       
        private void editUser()
        {
            if (EnvironmentInfo.password == EncodeAndDecode.createMD5(""))
            {
                OK = true;
                Close();
            }
            else
            {
                UserMessageBox.Error("密码错误", "错误");
            }
        }
        public DelegateCommand InitCommand
        {
            get
            {
                if (_keyUpCommand == null)
                {
                    _keyUpCommand = new DelegateCommand(doKeyUp);
                }
                return _keyUpCommand;
            }
        }

        /// <summary>
        /// The first call signals the device to stop and sets cancel so the worker loop ends.
        /// base.Close runs only once closeOk is set, either by a failed Open or at the end of the
        /// worker, which then calls Close again on the UI dispatcher.
        /// </summary>
        public override void Close()
        {
            if (!cancel)
            {
                cancel = true;
                DeviceConfig.Instance.device.changeStopState(true);
            }
            if (closeOk)
                base.Close();
        }

        private string _info = "请输入指纹";
        public string Info
        {
            get
            {
                return _info;
            }
            set
            {
                _info = value;
                RaisePropertyChanged("Info");
            }
        }

        private void doKeyUp()
        {
            
            if (!DeviceConfig.Instance.device.Open())
            {
                // closeOk is set before the error so the window can close at once, because no
                // worker will be started to set it.
                closeOk = true;
                UserMessageBox.Error("无法打开指纹模块！", "错误");
                return;
            }
            ThreadPool.QueueUserWorkItem(delegate(object s)
            {

                // times-- > 0 runs three passes, with times at 2, 1 and 0 inside them, so the
                // failure delay is skipped on the last pass.
                int times = 3;
                while (times-- > 0)
                {
                    Info = "请输入指纹";
                    SoundPlayer.playFile("finger1.wav", true);
                    int id = DeviceConfig.Instance.device.recognize();
                    bool isvalid = false;
                    // An id of 0 or less gives no message and only waits 2 seconds before the next
                    // pass.
                    if (id > 0)
                    {
                        if (id == EnvironmentInfo.userId)
                        {
                            isvalid = true;
                            // An empty name means the logged-in user verified themselves. A
                            // different user with verifyOther set is stored here by name instead.
                            EnvironmentInfo.sepcialRemoteUsername="";
                        }
                        else
                        {
                            UserInfo user = doUser.findUserById(id);
                            if (user != null && user.verifyOther)
                            {
                                isvalid = true;
                                EnvironmentInfo.sepcialRemoteUsername = user.username;
                            }
                        }

                        if (isvalid)
                        {
                            OK = true;
                            Info = "验证成功";
                            SoundPlayer.playFile("fingerVerifySuccess.wav", true);
                            break;
                        }
                        else
                        {
                            Info = "验证失败";
                            SoundPlayer.playFile("fingerFailed.wav", true);
                            // The delay is DeviceConfig.Instance.fingerInter in seconds, so a
                            // value of 3 sleeps 3000 ms.
                            if(times != 0)  Thread.Sleep(DeviceConfig.Instance.fingerInter * 1000);
                        }
                    }
                    if (cancel)
                    {
                        break;
                    }
                    Thread.Sleep(2000);
                }

                // Reached after a match, three unmatched passes or cancel, and OK stays false
                // unless a match was found.
                closeOk = true;
                InvokeWaitOnUIDispatcher(delegate { Close(); });

            });

        }
    }
}
