using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DalsaVo.Network;
using Microsoft.Practices.Prism.Events;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.Events.NetWorkData;
using Unity;
using Xunit;

namespace TorriMex.Tests
{
    /// <summary>
    /// Points the client's link at a peer of its own for one test, then back at the server stand-in.
    /// </summary>
    [Collection("Server")]
    public class NetWorkDataTests
    {
        [Fact]
        public async Task ReceivedMessagesArePublishedAndWakeTheWaitingQuery()
        {
            var container = new UnityContainer();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            UnityContainerBase.InitContainer(container);
            var published = new List<SysaNiaMessageData>();
            container.Resolve<IEventAggregator>().GetEvent<GetNetWorkData>().Subscribe(m => { lock (published) published.Add(m); });
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            var serverPort = EnvironmentInfo.serverPort;
            EnvironmentInfo.serverPort = ((IPEndPoint)peer.LocalEndpoint).Port.ToString();
            NetWorkPlus.Instance.sockClient.Client.Shutdown(SocketShutdown.Both);
            Assert.True(SpinWait.SpinUntil(() => !NetWorkPlus.Instance.bConnected, 5000));
            try
            {
                Assert.True(new NetWorkData().initNetWork());
                using (var client = peer.AcceptTcpClient())
                using (var stream = new NetworkStreamPlus(client.GetStream(), "YOUR_STREAM_KEY"))
                {
                    var query = Task.Run(() => SQLManagement.SendWithReceipt("select unm from usr"));
                    string command;
                    stream.Read(out command, 65001);
                    Assert.Contains("<Sql>select unm from usr</Sql>", command);
                    // A reply whose RequestID is not a number throws in SysaNiaMessageData; the loop goes on.
                    stream.Write("<Message><RequestType>非SQL请求</RequestType><RequestID>x</RequestID></Message>", 65001);
                    stream.Write("<Message><RequestType>请求查询</RequestType><RequestID>0</RequestID><Record><UNM>admin</UNM></Record></Message>", 65001);
                    Assert.Equal("admin", (await query).Rows[0]["UNM"]);
                    Assert.True(SpinWait.SpinUntil(() => { lock (published) return published.Count > 0; }, 5000));
                    Assert.Equal(SysaniaMessageType.SQLWithReceipt, Assert.Single(published).type);
                }
                Assert.True(SpinWait.SpinUntil(() => !NetWorkPlus.Instance.bConnected, 5000));
            }
            finally
            {
                peer.Stop();
                EnvironmentInfo.serverPort = serverPort;
                NetWorkPlus.Instance.bConnected = false;
                new NetWorkData().initNetWork();
            }
        }
    }

    [Collection("Server")]
    public class PushedMessageTests
    {
        [Fact]
        public void SubscriberQueriesTheServerWhileHandlingAPush()
        {
            string answer = null;
            TestWindows.Init().Resolve<IEventAggregator>().GetEvent<GetNetWorkData>().Subscribe(m =>
            {
                if (m.type == SysaniaMessageType.RefreshRegionTree && answer == null)
                    answer = (string)SQLManagement.SendWithReceipt("select unm from usr where unm='admin'", 5000).Rows[0][0];
            });
            // A write: the server pushes the tree after its reply.
            Db.Exec("update usr set onl=0 where unm='admin'");

            Assert.True(SpinWait.SpinUntil(() => answer != null, 10000));
            Assert.Equal("admin", answer);
        }
    }
}
