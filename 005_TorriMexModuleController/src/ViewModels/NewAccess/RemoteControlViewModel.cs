/*
 * Backs a window that sends door commands to one access device, laying its tunnels out as five
 * slots A to E. The communication mode passed in chooses both how slots are filled and how
 * commands go out: a positive mode builds all five slots with fixed tunnel indexes 0 to 4 and
 * sends through NonSqlControlCmd with a parameter dictionary, while zero or below fills slots from
 * tunnels by their type and sends a NewAccessCmd. Each slot is a TunnelRemoteInfo whose flags set
 * the command type, and the slot object itself arrives as the command parameter.
 */
using System.Collections.Generic;
using System.Windows;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.Module.User;
using TorriMex.ServiceOperation.NewAccess;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using Constant = TorriMex.ServiceOperation.NewAccess.Constant;

namespace TorriMex.Module.Controller.ViewModels.NewAccess
{
    public class RemoteControlViewModel : ChildWindowViewModelBase
    {
        private int communicationMode { get; set; } = 0;
        public RemoteControlViewModel(int communicationMode, NewAccessDevice device) : base(WindowNames.NewRemoteControl)
        {
            this.CurrentDevice = device;
            this.communicationMode = communicationMode;
            if (communicationMode > 0)
            {
                // Each local holds the id of the last tunnel whose index falls in its case, so for
                // indexes 2 and 3 the later one in the list wins; a local with no matching tunnel
                // stays 0.
                int defect = 0; 
                int postDoor = 0;
                int innerDoor = 0;
                int inMoneyDoor = 0;
                int Voltage = 0;
                // A null or empty tunnel list still yields five visible slots, each with id 0.
                if (device.tunnelList != null && device.tunnelList.Count > 0)
                {
                    foreach (var item in device.tunnelList)
                    {
                        switch (item.tunnelIndex)
                        {
                            case 2:
                            case 3:
                                defect = item.id;
                                break;
                            case 4:
                            case 5:
                                postDoor = item.id;
                                break;
                            case 6:
                                innerDoor = item.id;
                                break;
                            case 7:
                                inMoneyDoor = item.id;
                                break;
                            case 8:
                            case 9:
                                Voltage = item.id;
                                break;
                        }
                    }
                }
                // The slot's TunnelIndex is its fixed position (E is 4, A is 0), not the device
                // tunnel's index; the matched tunnel's id travels as the slot id.
                TunnelE = new TunnelRemoteInfo(4, "加钞间 - 联动控制模式", Voltage);
                TunnelD = new TunnelRemoteInfo(3, "D门 - 联动控制模式", inMoneyDoor);
                TunnelC = new TunnelRemoteInfo(2, "C门 - 联动控制模式", innerDoor);
                TunnelB = new TunnelRemoteInfo(1, "B门 - 联动控制模式", postDoor);
                TunnelA = new TunnelRemoteInfo(0, "A门 - 联动控制模式", defect);
            }
            else
            {
                // This branch reads tunnelList without a null check, so it must be non-null here.
                // Slots are matched by tunnel type, two types sharing slot A and two sharing slot
                // B, and a later tunnel of a matching type replaces an earlier one.
                foreach (var item in CurrentDevice.tunnelList)
                {
                    switch (item.tunnelType)
                    {
                        case Constant.TunnelType.投放口:
                        case Constant.TunnelType.缺陷:
                            TunnelA = new TunnelRemoteInfo(item);
                            break;
                        case Constant.TunnelType.内门:
                        case Constant.TunnelType.加钞门:
                            TunnelB = new TunnelRemoteInfo(item);
                            break;
                        case Constant.TunnelType.钞箱门:
                            TunnelC = new TunnelRemoteInfo(item);
                            break;
                        case Constant.TunnelType.解诊间门:
                            TunnelD = new TunnelRemoteInfo(item);
                            break;
                        case Constant.TunnelType.加钞间:
                            TunnelE = new TunnelRemoteInfo(item);
                            break;
                    }
                }
                // Slots with no matching tunnel get an empty info whose Visible stays Collapsed,
                // so every slot property is non-null after construction.
                if (this.TunnelE == null)
                {
                    TunnelE = new TunnelRemoteInfo();
                }
                if (TunnelD == null)
                {
                    TunnelD = new TunnelRemoteInfo();
                }
                if (TunnelC == null)
                {
                    TunnelC = new TunnelRemoteInfo();
                }
                if (TunnelB == null)
                {
                    TunnelB = new TunnelRemoteInfo();
                }

                if (TunnelA == null)
                {
                    TunnelA = new TunnelRemoteInfo();
                }

            }
           
        }

        protected override void doLoading()
        {
            base.doLoading();
        }

        /// <summary>
        /// Reads the same UserVerify flag that doRemoteControl uses to refuse open commands.
        /// </summary>
        public bool CanRemote
        {
            get
            {
                return UserVerify.Instance.Visible;
            }
        }
        public NewAccessDevice CurrentDevice { get; private set; }
        public TunnelRemoteInfo TunnelA { get; set; }
        public TunnelRemoteInfo TunnelB { get; set; }
        public TunnelRemoteInfo TunnelC { get; set; }
        public TunnelRemoteInfo TunnelD { get; set; }
        public TunnelRemoteInfo TunnelE { get; set; }

        private DelegateCommand<object> _remoteCommand;
        public DelegateCommand<object> RemoteCommand
        {
            get
            {
                if (_remoteCommand == null)
                {
                    _remoteCommand = new DelegateCommand<object>(doRemoteControl);
                }
                return _remoteCommand;
            }
        }
        /// <summary>
        /// Expects a slot object as the parameter; anything else, including null, shows the
        /// choose-a-door error.
        /// </summary>
        private void doRemoteControl(object ojb)
        {
            if (!(ojb is TunnelRemoteInfo))
            {
                UserMessageBox.Error("请选择一个门", "错误");
                return;
            }
            TunnelRemoteInfo retmoteInfo = ojb as TunnelRemoteInfo;
            // Without that permission only emergency close and reset pass; remote open and
            // emergency open are refused before either sending path.
            if (!UserVerify.Instance.Visible)
            {
                if (retmoteInfo.cmdType == CmdType.远程开门 || retmoteInfo.cmdType == CmdType.紧急开门)
                {
                    UserMessageBox.Error("当前权限只允许执行紧急关，以及复位指令！", "错误");
                    return;
                }
            }
            // Linkage-mode commands return here, after the permission check above.
            if (communicationMode > 0)
            {
                this.gangDevControl(retmoteInfo);
                return; 
            }
            // The direct path sends the slot's tunnel id and index with the device sid, and
            // reports success or failure from excuteCmd's result.
            NewAccessCmd cmd = new NewAccessCmd();
            cmd.tunnelId = retmoteInfo.id;
            cmd.cmdType = retmoteInfo.cmdType;
            cmd.di = CurrentDevice.sid;
            cmd.tunnelIndex = retmoteInfo.TunnelIndex;
            if (cmd.excuteCmd())
            {
                UserMessageBox.Info("命令发送成功", "系统信息");
            }
            else
                UserMessageBox.Error("命令发送失败", "错误");
        }

        /// <summary>
        /// 执行遥控控制
        /// </summary>
        /// <param name="retmoteInfo"></param>
        private void gangDevControl(TunnelRemoteInfo retmoteInfo)
        {
            NonSqlControlCmd cmd = new NonSqlControlCmd();
            CmdType cmdType = retmoteInfo.cmdType;
            cmd.cmdType = cmdType;
            string func = string.Format("NonSqlControlCmd");
            // Every value goes as a string: the slot's tunnel index and id, the device sid, and
            // the device id with any "0x" text removed; cmdEnum and devMode are the same on every
            // call.
            Dictionary<string, string> paramList = new Dictionary<string, string>();
            paramList.Add("tunnelIndex", retmoteInfo.TunnelIndex.ToString());
            paramList.Add("cmdEnum", 11.ToString());
            paramList.Add("devMode", "1");
            paramList.Add("tunnelID", retmoteInfo.id.ToString());
            paramList.Add("devSid", CurrentDevice.sid.ToString());
            paramList.Add("devDid", CurrentDevice.deviceId.ToString().Replace("0x", ""));
            // The command type is sent formatted as hexadecimal text, together with the name of
            // the system message type; the outcome is shown through msgCall rather than Info or
            // Error.
            bool excuteSuccess = cmd.excuteCmd(func, paramList, EnumToString.GetName(SysaniaMessageType.系统消息), cmd.cmdType.ToString("X"));
            if (excuteSuccess)
            {
                UserMessageBox.msgCall("执行成功！", "系统消息", UserMessageBox.UserMessageBoxType.Info);
            }
            else
            {
                UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
            }
        }
    }

    /// <summary>
    /// Holds one door slot: display name, tunnel id and index, visibility, and the command type
    /// chosen by four flags. Setting a flag to true overwrites cmdType, while setting one to false
    /// leaves it alone and the flags never clear each other, so the last flag set to true decides
    /// the command.
    /// </summary>
    public class TunnelRemoteInfo : ViewModelBase
    {
        /// <summary>
        /// Only the two filling constructors make a slot visible; the parameterless one leaves it
        /// collapsed.
        /// </summary>
        public Visibility Visible { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// 指令类型
        /// </summary>
        public CmdType cmdType = CmdType.远程开门;
        public TunnelRemoteInfo() { }
        public TunnelRemoteInfo(AccessTunnel tunnel)
        {
            name = tunnel.tuunelString;
            id = tunnel.id;
            TunnelIndex = tunnel.tunnelIndex;
            Visible = Visibility.Visible;
        }

        /// <summary>
        /// Used by the linkage branch: TunnelIndex is the slot position and tunnelId stays 0 when
        /// no tunnel matched.
        /// </summary>
        public TunnelRemoteInfo(int TunnelIndex, string name, int tunnelId = 0)
        {
            this.name = name;
            this.TunnelIndex = TunnelIndex;
            this.id = tunnelId;
            Visible = Visibility.Visible;
        }
        /// <summary>
        /// 通道号
        /// </summary>
        public int TunnelIndex { get; set; }
        /// <summary>
        /// 通道名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Open starts true, matching cmdType's initial remote-open value, while the three
        /// emergency flags start false.
        /// </summary>
        private bool _open = true;

        public bool Open
        {
            get { return _open; }
            set
            {
                _open = value;
                RaisePropertyChanged("Open");
                if (value)
                {
                    cmdType = CmdType.远程开门;
                }
            }
        }

        private bool _emergenOpen = false;

        public bool EmergenOpen
        {
            get { return _emergenOpen; }
            set
            {
                _emergenOpen = value;
                RaisePropertyChanged("EmergenOpen");
                if (value)
                {
                    cmdType = CmdType.紧急开门;
                }
            }
        }
        
        private bool _emergenClose = false;

        public bool EmergenClose
        {
            get { return _emergenClose; }
            set
            {
                _emergenClose = value;
                RaisePropertyChanged("EmergenClose");
                if (value)
                {
                    cmdType = CmdType.紧急关门;
                }
            }
        }

        private bool _emergenReset = false;
        /// <summary>
        /// 复位
        /// </summary>
        public bool EmergenReset
        {
            get { return _emergenReset; }
            set
            {
                _emergenReset = value;
                RaisePropertyChanged("EmergenReset");
                if (value)
                {
                    cmdType = CmdType.紧急复位;
                }
            }
        }
        /// <summary>
        /// 通道id
        /// </summary>
        public int id { get; set; }
    }
}
