/*
 * Edits a copy of EnvironmentInfo.ServerIp taken when the dialog is built, and writes it back only
 * on save, with surrounding spaces trimmed. Closing without saving leaves the setting as it was.
 * MakeChange tells the opener that the address was written.
 */
using TorriMex.Basic;
using TorriMex.Common;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.User.ViewModels
{
    /// <summary>
    /// Edits the central server address that NetWorkPlus connects to.
    /// </summary>
    public class ConnectionSettingViewModel : ChildWindowViewModelBase
    {
        private string _serverIp = EnvironmentInfo.ServerIp;
        private DelegateCommand _saveCommand;

        public ConnectionSettingViewModel()
            : base(WindowNames.ConnectionSetting)
        {
        }

        public string ServerIp
        {
            get { return _serverIp; }
            set
            {
                _serverIp = value;
                RaisePropertyChanged("ServerIp");
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        private void doSave()
        {
            // There is no format check: any text is stored, including an empty string after
            // trimming.
            EnvironmentInfo.ServerIp = _serverIp.Trim();
            MakeChange = true;
            Close();
        }
    }
}
