/*
 * Backs a message dialog. The constructor stores the text, title and icon, then uses the message
 * type to choose which button group is shown: Yes/No for warnings, none for waiting, and OK for
 * all other types. Each property setter raises a change notification so that bound views update.
 * The Yes command sets bSelectedYes and closes the window, so callers read that flag after the
 * dialog closes to learn the choice.
 */
using TorriMex.Common;
using TorriMex.Module.Message.Dialog;
using Microsoft.Practices.Prism.Commands;
using System.Windows;

namespace TorriMex.Module.Message.ViewModels
{
    public class ShowMessageViewModel : ChildWindowViewModelBase
    {
        private string _content;
        private string _icon;
        private Visibility _bshowOk;
        private string title;
        private UserMessageType type;
        private Visibility _bshowYesOrNo;
        public ShowMessageViewModel(string content, string title, string icon, UserMessageType type)
            : base(WindowNames.ShowMessage)
        {
            this.title = title;
            this.Content = content;
            this.Icon = icon;
            this.type = type;
            // Warning messages ask a question, so only the Yes/No pair is visible. A Waiting
            // message shows neither button group.
            if (type == UserMessageType.Warning)
            {
                this.BShowOk = Visibility.Collapsed;
                this.BShowYewOrNo = Visibility.Visible;
            }
            else if (type == UserMessageType.Waiting)
            {
                this.BShowOk = Visibility.Collapsed;
                this.BShowYewOrNo = Visibility.Collapsed;

            }
            else
            {
                this.BShowOk = Visibility.Visible;
                this.BShowYewOrNo = Visibility.Collapsed;
            }
        }
       
        /// <summary>
        /// Read-only here: it returns the title passed to the constructor and never raises a change
        /// notification.
        /// </summary>
        public override string Title
        {
            get
            {
                return title;
            }
        }


        
        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                RaisePropertyChanged("Content");
            }
        }

        public string Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                RaisePropertyChanged("Icon");
            }
        }
        public Visibility BShowOk
        {
            get { return _bshowOk; }
            set
            {
                _bshowOk = value;
                RaisePropertyChanged("BShowOk");
            }
        }

        /// <summary>
        /// The property is spelled BShowYewOrNo, and its notification string uses the same
        /// spelling, so view bindings must use that exact name.
        /// </summary>
        public Visibility BShowYewOrNo
        {
            get { return _bshowYesOrNo; }
            set
            {
                _bshowYesOrNo = value;
                RaisePropertyChanged("BShowYewOrNo");
            }
        }
        /// <summary>
        /// Stays false unless YesButtonCommand runs, so closing the dialog any other way leaves it
        /// false.
        /// </summary>
        public bool bSelectedYes = false;
        private DelegateCommand _yesButtonCommand;

        public DelegateCommand YesButtonCommand
        {
            get
            {
                // Created on the first get and reused for every later get.
                if (_yesButtonCommand == null)
                    _yesButtonCommand=new DelegateCommand(yesButtonClick);
                return _yesButtonCommand;
            }
        }

        private void yesButtonClick()
        {
            bSelectedYes = true;
            Close();
        }
    }
}
