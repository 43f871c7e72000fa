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
        /// Whether a receiver reads the link; NetWorkPlus.bConnected may be set by a connect that
        /// came after its timeout, with no receiver.
        /// </summary>
        private static volatile bool receiving;

        /// <summary>
        /// A link with a receiver is kept; otherwise connects and starts the receiver on the new socket.
        /// </summary>
        public bool initNetWork()
        {
            if (receiving)
                return true;
            if (!NetWorkPlus.Instance.initNetwork())
                return false;
            receiving = true;
            var receiver = new Thread(receive);
            receiver.IsBackground = true;
            receiver.Start(NetWorkPlus.Instance.sockClient);
            return true;
        }

        /// <summary>
        /// Replies reach the waiting sender through the SysaNiaMessageData constructor, on this
        /// thread; each message is published from a pool thread, so a subscriber that waits (a
        /// dialog, a query) does not stop the reading. A message that fails in either is logged
        /// and the loop goes on. Ends when the connection does.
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
                            var message = new SysaNiaMessageData(text);
                            ThreadPool.QueueUserWorkItem(_ => publish(message));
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
            receiving = false;
            NetWorkPlus.Instance.bConnected = false;
        }

        private void publish(SysaNiaMessageData message)
        {
            try
            {
                StaticEventAggregator.GetEvent<GetNetWorkData>().Publish(message);
            }
            catch (Exception ex)
            {
                DalsaVo.Logger.Exception("处理服务器数据出现异常", ex);
            }
        }
    }
}
