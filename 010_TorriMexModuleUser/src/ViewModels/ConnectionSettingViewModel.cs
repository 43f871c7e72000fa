using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using Microsoft.Practices.Prism.Commands;
using System.Net;

namespace TorriMex.Module.User.ViewModels
{
    /// <summary>
    /// Edits the central server address that NetWorkPlus connects to.
    /// </summary>
    public class ConnectionSettingViewModel : ChildWindowViewModelBase
    {
        private string _serverIp = EnvironmentInfo.ServerIp;
        private string _serverPort = EnvironmentInfo.serverPort;
        private DelegateCommand _saveCommand;

        public ConnectionSettingViewModel()
            : base(WindowNames.ConnectionSetting)
        {
            checkList.Add("ServerIp", checkServerIp);
            checkList.Add("ServerPort", checkServerPort);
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

        public string ServerPort
        {
            get { return _serverPort; }
            set
            {
                _serverPort = value;
                RaisePropertyChanged("ServerPort");
            }
        }

        private string checkServerIp()
        {
            IPAddress ip;
            return IPAddress.TryParse(_serverIp, out ip) ? null : "服务器地址格式不正确";
        }

        private string checkServerPort()
        {
            ushort port;
            return ushort.TryParse(_serverPort, out port) ? null : "端口格式不正确";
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
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }
            EnvironmentInfo.ServerIp = _serverIp.Trim();
            EnvironmentInfo.serverPort = _serverPort.Trim();
            MakeChange = true;
            Close();
        }
    }
}
