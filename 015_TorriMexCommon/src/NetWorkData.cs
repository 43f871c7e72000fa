using System;
using System.Net.Sockets;
using System.Threading;
using DalsaVo.Network;
using TorriMex.Basic;
using TorriMex.Common.Events.NetWorkData;

namespace TorriMex.Common
{
    /// <summary>
    /// Connects to the server and publishes every message it sends as GetNetWorkData.
    /// </summary>
    public class NetWorkData : UnityContainerBase
    {
        /// <summary>
        /// An open connection is kept; otherwise connects and starts the receiver on the new socket.
        /// </summary>
        public bool initNetWork()
        {
            if (NetWorkPlus.Instance.bConnected)
                return true;
            if (!NetWorkPlus.Instance.initNetwork())
                return false;
            var receiver = new Thread(receive);
            receiver.IsBackground = true;
            receiver.Start(NetWorkPlus.Instance.sockClient);
            return true;
        }

        /// <summary>
        /// Replies reach the waiting sender through the SysaNiaMessageData constructor; a message
        /// that fails there or in a subscriber is logged and the loop goes on. Ends when the
        /// connection does.
        /// </summary>
        private void receive(object client)
        {
            try
            {
                using (var stream = new NetworkStreamPlus(((TcpClient)client).GetStream(), "YOUR_STREAM_KEY"))
                {
                    while (true)
                    {
                        string text;
                        stream.Read(out text, 65001);
                        if (text == null)
                            break;
                        try
                        {
                            StaticEventAggregator.GetEvent<GetNetWorkData>().Publish(new SysaNiaMessageData(text));
                        }
                        catch (Exception ex)
                        {
                            DalsaVo.Logger.Exception("处理服务器数据出现异常", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DalsaVo.Logger.Exception("与服务器的连接已断开", ex);
            }
            NetWorkPlus.Instance.bConnected = false;
        }
    }
}
