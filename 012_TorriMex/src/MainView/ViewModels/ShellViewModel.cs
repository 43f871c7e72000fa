/*
 * View model for the main shell window, controlling its visibility, taskbar presence and closing.
 * It starts hidden and becomes visible when LoginSuccess is published, while MinsAppEvent switches
 * between hidden and off the taskbar, or visible and on it. ClosingCommand's canClosing checks
 * EnvironmentInfo's errorClose flag and closeStatus bit flags to allow the close, refuse it, or
 * hide the window instead. Executing the command publishes ExitEvent with code 0.
 */
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.Events.Application;
using TorriMex.Module.MainFrame.ViewModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using System;
using System.Windows;

namespace TorriMex.MainView.ViewModels
{
    public class ShellViewModel : ViewModelBase
    {
        public ShellViewModel()
        {
            Visible = Visibility.Hidden;
            EventAggregator.GetEvent<LoginSuccess>().Subscribe(loginSuccessed);
            EventAggregator.GetEvent<MinsAppEvent>().Subscribe(minsApp);
            RegistryKey rkey = EnvironmentInfo.getReigisterKey();
            if(rkey!=null)
            {
                // Only a stored value whose string form is exactly "1" sets SupportMilaNix; a
                // missing value converts to an empty string and leaves the flag unchanged.
                if(Convert.ToString(rkey.GetValue("supportmilanix"))=="1")
                    TorriMex.Basic.EnvironmentInfo.SupportMilaNix = true;   
            }
            
        }
        private bool _showInTaskBar = true;

        public bool ShowInTaskBar
        {
            get { return _showInTaskBar; }
            set
            {
                _showInTaskBar = value;
                RaisePropertyChanged("ShowInTaskBar");
            }
        }
        private Visibility _visible;

        public Visibility Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                this.RaisePropertyChanged("Visible");
            }
        }
        public void loginSuccessed(object ojb)
        {
            EnvironmentInfo.bInitSuccessed = true;
            Visible = Visibility.Visible;
        }
        private void minsApp(bool min)
        {
            if(min)
            {
                Visible = Visibility.Hidden;
                ShowInTaskBar = false;
            }
            else
            {
                Visible = Visibility.Visible;
                ShowInTaskBar = true;
            }
        } 
        protected override void OnExit(int exitCode)
        {
            // Zero passes false to colseProgramByError; any other code, such as -1, passes true.
            if(exitCode == 0)
                EnvironmentInfo.colseProgramByError(false);
            else
                EnvironmentInfo.colseProgramByError(true);
        }
        private DelegateCommand _closingCommand;
        public DelegateCommand ClosingCommand
        {
            get
            {
                if (_closingCommand == null)
                    _closingCommand = new DelegateCommand(doClosing, canClosing);
                return _closingCommand;
            }
        }
        private bool canClosing()
        {
            // An error-driven close skips every other check and the dialog.
            if (EnvironmentInfo.errorClose)
            {
                return true;
            }
            // Worked case: with both the CLOSESETBOOL and CLOSETHREADBOOL bits set, the user is
            // asked first, and choosing OK hides the window off the taskbar and returns false, so
            // the close is cancelled; declining also cancels. With only CLOSESETBOOL set, OK lets
            // the close proceed.
            if ((EnvironmentInfo.closeStatus & (int)CloseStatus.CLOSESETBOOL) > 0)
            {
                CloseInqueryViewModel rtnClose = doShowDialog<CloseInqueryViewModel>();
                if (rtnClose.Okbutton)
                {
                    if ((EnvironmentInfo.closeStatus & (int)CloseStatus.CLOSETHREADBOOL) > 0)
                    {
                        minsApp(true);
                        return false;
                    }
                }
                else return false;
            }
            else
            {
                // Without the confirm bit no dialog appears, but the thread bit still turns the
                // close into hiding.
                if ((EnvironmentInfo.closeStatus & (int)CloseStatus.CLOSETHREADBOOL) > 0)
                {
                    minsApp(true);
                    return false;
                }
            }
            return true;
        }
        private void doClosing()
        {
            EventAggregator.GetEvent<ExitEvent>().Publish(0);
        }

    }
}
