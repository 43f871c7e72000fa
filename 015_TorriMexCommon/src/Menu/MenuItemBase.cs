/*
 * Base of a context-menu item view model: a subclass gives Name and doCmd and may override
 * setEnable. Enable, ShowIcon and IconImage raise change notifications for the menu's bindings,
 * and Command, made on first read, passes its parameter to doCmd.
 */
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Common.Menu
{
    /// <summary>
    /// Item of a context menu: Command runs doCmd with the command parameter.
    /// </summary>
    public abstract class MenuItemBase : ViewModelBase
    {
        /// <summary>
        /// Protected so a subclass can set the icon without raising IconImage.
        /// </summary>
        protected string _icon;
        /// <summary>
        /// Items start enabled until setEnable or a subclass sets otherwise.
        /// </summary>
        private bool _enable = true;
        private bool _showIcon;
        private DelegateCommand<object> _command;

        public abstract string Name { get; }

        public abstract void doCmd(object obj);

        /// <summary>
        /// Called with the menu's owner before the menu opens.
        /// </summary>
        public virtual void setEnable(params object[] obj)
        {
        }

        public bool Enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                RaisePropertyChanged("Enable");
            }
        }

        public bool ShowIcon
        {
            get { return _showIcon; }
            set
            {
                _showIcon = value;
                RaisePropertyChanged("ShowIcon");
            }
        }

        public string IconImage
        {
            get { return _icon; }
            set
            {
                _icon = value;
                RaisePropertyChanged("IconImage");
            }
        }

        public DelegateCommand<object> Command
        {
            get
            {
                // Built once with no can-execute delegate, so the command itself never reports
                // being unavailable.
                if (_command == null)
                    _command = new DelegateCommand<object>(doCmd);
                return _command;
            }
        }
    }
}
