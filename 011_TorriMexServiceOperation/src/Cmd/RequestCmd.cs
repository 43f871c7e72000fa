namespace TorriMex.ServiceOperation.Cmd
{
    /// <summary> 通道请求类型（accesstunnel_request.ri） </summary>
    public enum ReadIDCardCmd
    {
        /// <summary> 读取卡号 </summary>
        OnlyID = 1
    }

    /// <summary> 远程命令的参数1 </summary>
    public enum PackageReceiveCmd
    {
        /// <summary> IP对讲远程开门，同RemoteControlType.IPCameraOpenDoor </summary>
        AccessMonitorRequest = RemoteControlType.IPCameraOpenDoor
    }

    /// <summary> 控制箱命令类型（cht.ct） </summary>
    public enum CabinTunnelCmdType
    {
        /// <summary> 获取事件：以远程命令写入cht </summary>
        CabinLookLog = CmdType.RemoteCmd
    }
}
