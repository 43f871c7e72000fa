/*
 * Backs the dialog shown on close, which asks whether to exit or minimise and whether to keep
 * asking. Each checkbox setter rewrites EnvironmentInfo.closeStatus immediately through
 * updateStatus. OKCommand only records Okbutton and closes, so the caller reads Okbutton to tell
 * OK apart from any other way the window was closed.
 */
using TorriMex.Common;
using TorriMex.Basic;
using Microsoft.Practices.Prism.Commands;
namespace TorriMex.Module.MainFrame.ViewModels
{
    public class CloseInqueryViewModel : ChildWindowViewModelBase
    {
        bool _exit;
        public bool Exit { get { return _exit; } set { _exit = value; RaisePropertyChanged("Exit"); updateStatus(); } }
        bool _notaskAlways = false;
        public bool NotAskAlways { get { return _notaskAlways; } set { _notaskAlways = value; RaisePropertyChanged("NotAskAlways"); updateStatus(); } }
        void updateStatus()
        {
            // The status is rebuilt from scratch: closePorgram when not exiting, plus alwaysAsk
            // unless NotAskAlways is set. For example, Exit true with NotAskAlways false gives
            // just alwaysAsk, and Exit false with NotAskAlways true gives just closePorgram.
            int status = 0;
            if (!_exit)
            {
                status =(int) closeMode.closePorgram;
            }
            if (!_notaskAlways)
                status += (int)closeMode.alwaysAsk;
            EnvironmentInfo.closeStatus = status;
        }
        DelegateCommand _okCommand;
        public DelegateCommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new DelegateCommand(doOk);
                return _okCommand;
            }
        }
        public bool Okbutton
        {
            get;
            private set;
        }
        public void doOk()
        {
            Okbutton = true;
            Close();
        }

        public CloseInqueryViewModel() : base(WindowNames.CloseInquery)
        {
            // The field is set directly rather than through Exit, so opening the dialog does not
            // rewrite closeStatus. _notaskAlways starts false whatever the stored status is.
            if ((EnvironmentInfo.closeStatus & (int)closeMode.closePorgram) > 0)
            {
                _exit = false;
            }
            else
            {
                _exit = true;
            }
            this.Okbutton = false;
        }

    }
}
