/*
 * Drives the toolbar and the pop-up windows it owns. The constructor subscribes to events from
 * both the Prism aggregator and the DalsaVo aggregator. The handlers either flip the auto-monitor
 * and alarm-voice toggles or open, feed and forget single instances of the camera, phone and X83
 * event windows. Each window is kept in a field that stays set until its matching close event
 * clears it, so later events reuse the open window instead of creating another.
 */
using TorriMex.Common;
using TorriMex.Common.Events.Application;
using TorriMex.Basic;
using Microsoft.Practices.Prism.Events;
using Unity.Resolution;
using TorriMex.Module.MainFrame.Events;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Phone;
using DalsaVo.Events;
using TorriMex.ServiceOperation.SysaniaEvents;
using System;
using TorriMex.ServiceOperation.Report;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class ToolBarViewModel : ViewModelBase
    {
        TorriMex.Module.Controller.ViewModels.ShowCameraViewModel sc;
        PhoneViewModel phone;

        public ToolBarViewModel()
        {
            EventAggregator.GetEvent<TreeViewSelectedItemChangedEvent>().Subscribe(this.doMonitor);
            EventAggregator.GetEvent<SwitchAlarmEvent>().Subscribe(refreshSwitchVoice);
            EventAggregator.GetEvent<AutoMonitorEvent>().Subscribe(this.autoMonitor);
            EventAggregator.GetEvent<ShowCameraEvent>().Subscribe(this.doShowCamera);
            EventAggregator.GetEvent<CloseCameraEvent>().Subscribe(this.doCloseCamera);
            EventAggregator.GetEvent<ShowPhone>().Subscribe(this.doShowPhone);
            // IP phone calls raised on the DalsaVo aggregator take the same path as ShowPhone.
            DalsaVo.Events.EventAggregator.Instance.GetEvent<IPPhoneCallEvent>().Subscribe(this.doShowPhone);
            EventAggregator.GetEvent<ClosePhone>().Subscribe(this.doClosePhone);
            this.EventAggregator.GetEvent<ShowAccess0X83Event>().Subscribe(showAccess0X83);
            this.EventAggregator.GetEvent<CloseAccess0X83Event>().Subscribe(closeAcesss0X83);

        }

        private X83EventListViewModel x83 = null;
        private void showAccess0X83(X83CardHolder evt)
        {
            // The first event opens the list window on the UI thread and adds the event to it.
            // Later events go straight into the open window until closeAcesss0X83 clears the
            // field, which X83EventListViewModel.Close triggers.
            if (x83 == null)
            {
                InvokeWaitOnUIDispatcher(() =>
                    {
                        x83 = doShowWindow<X83EventListViewModel>();
                        x83.addEvent(evt);
                    });
            }
            else
                x83.addEvent(evt);
        }

        private void closeAcesss0X83(object obj)
        {
            x83 = null;
        }

        private void autoMonitor(bool b)
        {
            AutomMonitor = true;
        }

        private void doMonitor(TreeViewModel obj)
        {
            AutomMonitor = false;
        }

        /// <summary>
        /// Starts as true; selecting a tree item sets it to false and AutoMonitorEvent sets it back
        /// to true.
        /// </summary>
        private bool _autoMonitor = true;
        public bool AutomMonitor
        {
            get
            {
                return _autoMonitor;
            }
            set
            {
                // Only a real change publishes ListenAllEvent, so repeated tree selections raise
                // nothing after the first one.
                if (_autoMonitor != value)
                {
                    _autoMonitor = value;

                    EventAggregator.GetEvent<ListenAllEvent>().Publish(_autoMonitor);

                    RaisePropertyChanged("AutomMonitor");
                }
            }
        }

        public bool SwitchVoice
        {
            get
            {
                return EnvironmentInfo.switchVoice;
            }
            set
            {
                EnvironmentInfo.switchVoice = value;
                RaisePropertyChanged("SwitchVoice");

                // This view model also subscribes to SwitchAlarmEvent, but refreshSwitchVoice only
                // raises PropertyChanged and never sets the value, so this publish does not loop.
                EventAggregator.GetEvent<SwitchAlarmEvent>().Publish(EnvironmentInfo.switchVoice);

            }
        }

        private void refreshSwitchVoice(bool on)
        {
            RaisePropertyChanged("SwitchVoice");
        }

        private delegate void delegateOpenCamera(CameraBase cb);
        private void showCamera(CameraBase cb)
        {
            sc = doShowWindow<TorriMex.Module.Controller.ViewModels.ShowCameraViewModel>(new ParameterOverride("cb", cb));
        }

        private readonly object lockOjb = new object();
        private void doShowCamera(object obj)
        {
            // The camera and phone handlers share this lock, so a camera request and a phone
            // request are handled one at a time.
            lock (lockOjb)
            {
                CameraBase cb = obj as CameraBase;
                if (cb != null)
                {
                    if (sc == null)
                    {
                        this.InvokeWaitOnUIDispatcher(new delegateOpenCamera(showCamera), cb);
                    }
                    else
                        sc.addCamera(cb);
                }
                else
                {
                    // A string payload goes to phoneAnswered on the open camera window; if no
                    // camera window is open, it is dropped.
                    if(obj is string &&sc!=null)
                    {
                        sc.phoneAnswered(obj as string);
                    }
                }
            }
        }

        private void doCloseCamera(object obj)
        {
            sc = null;
        }

        private void doShowPhone(object obj)
        {
            lock (lockOjb)
            {
                TorriMex.ServiceOperation.Phone.IPPhone cb = obj as TorriMex.ServiceOperation.Phone.IPPhone;
                if (cb != null)
                {
                    // Only an IPPhone payload opens a window, and only when none is open; further
                    // calls while phone is set do nothing.
                    if (phone == null)
                    {
                        InvokeOnUIDispatcher(() =>
                            {
                                phone = doShowWindow<PhoneViewModel>(new ParameterOverride("phone", cb));
                            });
                    }
                }
            }
        }

        private void doClosePhone(object obj)
        {
            phone = null;
        }
    }
}
