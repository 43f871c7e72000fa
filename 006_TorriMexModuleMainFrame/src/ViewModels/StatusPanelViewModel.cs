/*
 * Backs the status bar. After a LoginSuccess event it starts the SQL monitor and reads the
 * authorization expiry and the logged-in user's record. It shows these through bindable properties
 * and copies the user's privilege into EnvironmentInfo and ButtonEnableManagement. It then
 * publishes EnableMenuButtonEvent on the UI dispatcher. Its two commands forward media element
 * load and end notifications to the PlayAudioViewModel singleton.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common.Events.Application;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Threading;
using System.Windows.Controls;
using TorriMex.Module.MainFrame.Events;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class StatusPanelViewModel : Common.ViewModelBase
    {
        public string _currentUser;
        public string _currentUserLevel;
        public DateTime _loginTime;
        public string _authorization;

        public StatusPanelViewModel()
        {
            EventAggregator.GetEvent<LoginSuccess>().Subscribe(refreshAuthorization);
        }

        public string CurrentUser
        {
            get
            {
                return _currentUser;
            }
            set
            {
                _currentUser = value;
                RaisePropertyChanged("CurrentUser");
            }
        }

        public string CurrentUserLevel
        {
            get
            {
                return _currentUserLevel;
            }
            set
            {
                _currentUserLevel = value;
                RaisePropertyChanged("CurrentUserLevel");
            }
        }

        public DateTime LoginTime
        {
            get
            {
                return _loginTime;
            }
            set
            {
                _loginTime = value;
                RaisePropertyChanged("LoginTime");
            }
        }

        public string Authorization
        {
            get
            {
                return _authorization;
            }
            set
            {
                _authorization = value;
                RaisePropertyChanged("Authorization");
            }
        }

        /// <summary>
        /// The event payload is ignored; the only work here is calling startMonitor before the
        /// authorization read in the overload below.
        /// </summary>
        private void refreshAuthorization(object data)
        {
            SqlSepcialOperation.startMonitor();
            refreshAuthorization();
        }

        private void refreshAuthorization()
        {
            try
            {
                Thread.Sleep(100);

                string exTime = SqlSepcialOperation.getAuthorization();
                // A null or empty expiry string marks the program as unauthorized: the panel shows
                // the expired text and EnvironmentInfo.bAuthorization becomes false. Any other
                // string is shown as it is and sets the flag to true.
                if (string.IsNullOrEmpty(exTime))
                {
                    this.Authorization = "已过期";
                    EnvironmentInfo.bAuthorization = false;
                }
                else
                {
                    this.Authorization = exTime;
                    EnvironmentInfo.bAuthorization = true;
                }

                Thread.Sleep(100);

                // If this lookup or any later step throws, the catch logs it and skips the
                // remaining steps, but values already assigned above, such as Authorization, keep
                // their new state.
                UserInfo info = UserManagement.Instance.getUserByUserName(EnvironmentInfo.username);

                this.CurrentUser = info.username;
                this.CurrentUserLevel = EnumToString.GetName(info.level);

                ButtonEnableManagement.Instance.pri = info.level;
                // The level is stored both on ButtonEnableManagement and as an int on
                // EnvironmentInfo, alongside the user's sid as userId.
                EnvironmentInfo.userPri = (int)info.level;
                EnvironmentInfo.userId = (int)info.sid;

                this.LoginTime = DateTime.Now;
                // This is published last and on the UI thread, so subscribers run after every
                // privilege value above has been set.
                InvokeOnUIDispatcher(() =>
                    {
                        this.EventAggregator.GetEvent<EnableMenuButtonEvent>().Publish(null);
                    });
            }
            catch (Exception e)
            {
                Logger.Exception("刷新状态栏异常", e);
            }
        }

        private DelegateCommand<MediaElement> _loadCommand;
        public DelegateCommand<MediaElement> LoadCommand
        {
            get
            {
                // The command is created on first access and then reused; it forwards the
                // MediaElement straight to PlayAudioViewModel.Instance.doLoad.
                if (_loadCommand == null)
                    _loadCommand = new DelegateCommand<MediaElement>(PlayAudioViewModel.Instance.doLoad);

                return _loadCommand;
            }
        }

        private DelegateCommand _endedCommand;
        public DelegateCommand EndedCommand
        {
            get
            {
                if (_endedCommand == null)
                    _endedCommand = new DelegateCommand(PlayAudioViewModel.Instance.doEnded);

                return _endedCommand;
            }
        }
    }
}
