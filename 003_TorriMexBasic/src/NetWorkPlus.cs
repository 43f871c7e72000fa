/*
 * Holds one shared TCP connection to the server named in EnvironmentInfo and sends command data
 * over it. initNetwork starts an asynchronous connect and waits up to three seconds for
 * CallBackMethod. The callback records the outcome in bConnected and then signals the wait handle.
 * sendMsg writes through a wrapper stream under a lock, and turns a socket error into a
 * SysaniaException when ReTryNetWork reports no recovery.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DalsaVo;
using DalsaVo.Network;

namespace TorriMex.Basic
{
    public class NetWorkPlus
    {
        public bool bConnected { get; set; }
        public static readonly NetWorkPlus Instance = new NetWorkPlus();

        public TcpClient sockClient { get; private set; }

        /// <summary>
        /// The handle is created unsignalled. initNetwork resets it before each connect and
        /// CallBackMethod sets it in every outcome, so the wait ends early on success or on
        /// failure, not only on timeout.
        /// </summary>
        private AutoResetEvent TimeoutObject = new AutoResetEvent(false);

        private readonly object lockObj = new object();

        //禁止外部构造
        private NetWorkPlus()
        {
            bConnected = false;
        }

        public bool initNetwork()
        {
            var ipa = IPAddress.Parse(EnvironmentInfo.ServerIp);
            sockClient = new TcpClient();
            try
            {
                // Reset clears any signal left by an earlier attempt, which would otherwise let
                // WaitOne return at once before this connect finishes.
                TimeoutObject.Reset();
                sockClient.BeginConnect(ipa, int.Parse(EnvironmentInfo.serverPort), new AsyncCallback(CallBackMethod), sockClient);
                // On timeout, bConnected is forced to false. When the callback fires in time, the
                // value it set is what gets returned.
                if (!TimeoutObject.WaitOne(3000, false))
                {
                    bConnected = false;
                }
            }
            catch (SocketException ex)
            {
                Logger.Exception("初始化网络出现异常:" + ex.ErrorCode, ex);
                bConnected = false;
            }

            if (!bConnected)
            {
                Logger.Error(string.Format("初始化网络失败:{0}", EnvironmentInfo.ServerIp));
            }

            return bConnected;
        }

        private void CallBackMethod(IAsyncResult asyncresult)
        {
            try
            {
                // The flag is cleared first so that a null AsyncState or a throwing EndConnect
                // both leave it false; only a completed EndConnect sets it true.
                bConnected = false;
                var tcpclient = asyncresult.AsyncState as TcpClient;
                if (tcpclient != null)
                {
                    tcpclient.EndConnect(asyncresult);
                    bConnected = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception("初始化网络出现异常", ex);
                bConnected = false;
            }
            finally
            {
                TimeoutObject.Set();
            }
        }

        /// <summary>
        /// 发送外部信息给AlandServer
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool sendMsg(SysaNiaCommandData message)
        {
            var bResult = true;
            try
            {
                // The lock keeps two callers from writing interleaved messages onto the same
                // network stream.
                lock (lockObj)
                {
                    if (sockClient != null)
                    {
                        using (var stream = new NetworkStreamPlus(sockClient.GetStream(), "YOUR_STREAM_KEY"))
                        {
                            stream.Write(message.cmdData, 65001);
                            if (EnvironmentInfo.SysaniaHome) Logger.Info(string.Format("~~~~发送信息到服务器:{0}{1}{2}", EnumToString.GetName(message.type), Environment.NewLine, message.cmdSource));
                        }
                    }
                }
            }
            catch (SocketException ex)
            {
                Logger.Exception("发送信息出现异常:" + ex.ErrorCode, ex);
                // A socket error that cannot be recovered here becomes a SysaniaException for the
                // caller.
                if (!ReTryNetWork(3))
                {
                    throw new SysaniaException("网络消息发送失败,程序将退出");
                }
            }

            return bResult;
        }

        public bool ReTryNetWork(int times)
        {
            return false;
        }
    }
}
