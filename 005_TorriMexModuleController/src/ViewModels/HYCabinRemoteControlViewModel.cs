/*
 * Runs the remote-control dialog for an HY cabin device. Four boolean properties act as a radio
 * group that chooses the controller target: door, ad, LED or air, with door as the default. The
 * command receives a string parameter, builds a CmdMode CmdInfo whose parm1 is that parameter and
 * whose parm2 is the chosen target, sends it, and reports success or failure in a message box.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;

using TorriMex.Common;
using TorriMex.Common.CustomControl;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Cmd;

namespace TorriMex.Module.Controller.ViewModels
{
    public class HYCabinRemoteControlViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Holds the target chosen by the last property set to true, and it is sent as parm2.
        /// </summary>
        private OperationType opType;
        private bool _BDoor;
        private bool _bad;
        private bool _bled;
        private bool _bair;
        private HYCabinDevice cabinDevice;
        DelegateCommand<string> _excuteRemoteCommand;
        
        public HYCabinRemoteControlViewModel(HYCabinDevice device):base(WindowNames.HYCabinSystemControl)
        {
            this.cabinDevice = device;
            this.opType = OperationType.doorController;
            // Door starts checked, matching the opType set above it.
            this._BDoor = true;
        }

        #region 绑定属性
        public bool BDoor
        {
            get { return _BDoor; }
            set
            {
                // Only a true value changes the target; setting the property to false leaves
                // opType unchanged, so the last checked option wins.
                _BDoor = value;
                if (value)
                {
                    this.opType = OperationType.doorController;
                }
                RaisePropertyChanged("BDoor");
            }
        }
        public bool BAd
        {
            get { return _bad; }
            set
            {
                _bad = value;
                if (value)
                {
                    this.opType = OperationType.adController;
                }
                RaisePropertyChanged("BAd");
            }
        }
        public bool BLed
        {
            get { return _bled; }
            set
            {
                _bled = value;
                if (value)
                {
                    this.opType=OperationType.ledController;
                }
                RaisePropertyChanged("BLed");
            }
        }
        public bool BAir
        {
            get { return _bair; }
            set
            {
                _bair = value;
                if (value)
                {
                    this.opType=OperationType.airController;
                }
                RaisePropertyChanged("BAir");
            }
        }
        #endregion 绑定属性

        /// <summary>
        /// Nothing is loaded when the dialog opens.
        /// </summary>
        protected override void doLoading()
        {
        }

        /*******************************************
         * 遥控命令执行
         * ****************************************/
        public DelegateCommand<string> ExcuteRemoteCommand
        {
            get
            {
                if (_excuteRemoteCommand == null)
                {
                    _excuteRemoteCommand = new DelegateCommand<string>(doExcuteRemoteCommand);
                }
                return _excuteRemoteCommand;
            }
        }

        private void doExcuteRemoteCommand(string type)
        {
            CmdInfo cmdinfo = new CmdInfo();
            
            cmdinfo.device = this.cabinDevice;
            cmdinfo.cmdType = CmdType.CmdMode;
            // The command parameter must be a number from 0 to 255; otherwise byte.Parse throws a
            // FormatException or an OverflowException. For example, "1" gives parm1 = 1.
            cmdinfo.parm1 = byte.Parse(type);
            // The OperationType value is cast to a byte, so it is sent as its underlying numeric
            // value.
            cmdinfo.parm2 =(byte)this.opType;
            doExcuteCommand(cmdinfo);
        }

        private void doExcuteCommand(CmdInfo Cmd)
        {
            // If the device is null, nothing is sent and no message appears.
            if (Cmd.device != null)
            {
                // The bool returned by excuteCmd decides which message the user sees.
                if (Cmd.excuteCmd())
                    UserMessageBox.Info("命令发送成功","系统信息");
                else
                    UserMessageBox.Info("命令发送失败","系统信息");
            }

        }
    }
}
