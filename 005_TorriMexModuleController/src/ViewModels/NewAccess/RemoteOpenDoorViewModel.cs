/*
 * Backs a window that sends a remote-open command to one chosen door of an access device. The
 * constructor wraps the first four tunnels of the device, by list position, as slots A to D and
 * gives every slot the same callback, which records the slot handed to it. The remote command then
 * sends a NewAccessCmd with that slot's tunnel id and index and the device sid, always as a remote
 * open.
 */
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.Controller.ViewModels.NewAccess
{
    /// <summary>
    /// 远程开柜门
    /// </summary>
    public class RemoteOpenDoorViewModel : ChildWindowViewModelBase
    {
        public RemoteOpenDoorViewModel(NewAccessDevice device) : base(WindowNames.NewRemoteOpenDoor)
        {
            this.CurrentDevice = device;
            // Positions 0 to 3 map to A to D; with fewer tunnels the missing slots get empty
            // TunnelInfo objects, and tunnels past the fourth are ignored. tunnelList must be
            // non-null.
            if (CurrentDevice.tunnelList.Count > 3)
            {
                TunnelD = new TunnelInfo(CurrentDevice.tunnelList[3]);
            }
            else
            {
                TunnelD = new TunnelInfo();
            }

            if (CurrentDevice.tunnelList.Count > 2)
            {
                TunnelC = new TunnelInfo(CurrentDevice.tunnelList[2]);
            }
            else
            {
                TunnelC = new TunnelInfo();
            }
            if (CurrentDevice.tunnelList.Count > 1)
            {
                TunnelB = new TunnelInfo(CurrentDevice.tunnelList[1]);
            }
            else
            {
                TunnelB = new TunnelInfo();
            }
            if (CurrentDevice.tunnelList.Count > 0)
            {
                TunnelA = new TunnelInfo(CurrentDevice.tunnelList[0]);
            }
            else
            {
                TunnelA = new TunnelInfo();
            }
            // All four slots share updateCurrentSelected as their selected callback, so whichever
            // slot last passes itself to it is the one doRemoteControl sends for.
            this.TunnelA.selected = this.TunnelB.selected = this.TunnelC.selected = this.TunnelD.selected = updateCurrentSelected;
           

            // A is marked selected only after the callback is attached to every slot.
            TunnelA.Selected = true;
        }
        public NewAccessDevice CurrentDevice { get; private set; }
        public TunnelInfo TunnelA { get; set; }
        public TunnelInfo TunnelB { get; set; }
        public TunnelInfo TunnelC { get; set; }
        public TunnelInfo TunnelD { get; set; }
        private DelegateCommand _remoteCommand;
        public  DelegateCommand RemoteCommand
        {
            get
            {
                if (_remoteCommand == null)
                {
                    _remoteCommand = new DelegateCommand(doRemoteControl);
                }
                return _remoteCommand;
            }
        }
        public TunnelInfo currentSelected;
        public void updateCurrentSelected(TunnelInfo info)
        {
            currentSelected = info;
        }
        
        private void doRemoteControl()
        {
            // Stays null only if no slot has been passed to updateCurrentSelected.
            if (currentSelected == null)
            {
                UserMessageBox.Error("请选择一个门", "错误");
                return;
            }
            NewAccessCmd cmd = new NewAccessCmd();
            cmd.tunnelId = currentSelected.id;
            cmd.tunnelIndex = currentSelected.tunnelIndex;
            cmd.cmdType = CmdType.远程开门;
            cmd.di = CurrentDevice.sid;
            if (cmd.excuteCmd())
            {
                UserMessageBox.Info("命令发送成功", "系统信息");
            }
            else
                UserMessageBox.Error("命令发送失败", "错误");
        }
    }
}
