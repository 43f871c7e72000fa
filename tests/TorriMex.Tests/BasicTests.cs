using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using DalsaVo;
using DalsaVo.Network;
using Sysania.Device;
using TorriMex.Basic;
using Xunit;

namespace TorriMex.Tests
{
    /// <summary>
    /// Frames, parsing, enum texts, config files and serial frames of parts 001, 002, 003 and 014.
    /// </summary>
    public class BasicTests
    {
        internal static void Connect(out TcpClient client, out TcpClient peer)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            peer = listener.AcceptTcpClient();
            listener.Stop();
        }

        [Fact]
        public void FramedStreamRoundTripsTextAndReportsClose()
        {
            Connect(out var client, out var peer);
            const string text = "<Message><Msg>中心验证</Msg></Message>";
            using (var plain = new NetworkStreamPlus(client.GetStream(), ""))
                plain.Write(text, 65001);
            using (var secret = new NetworkStreamPlus(client.GetStream(), "YOUR_STREAM_KEY"))
                secret.Write(text, 65001);

            var raw = new byte[4 + Encoding.UTF8.GetByteCount(text)];
            for (int n = 0; n < raw.Length; n += peer.GetStream().Read(raw, n, raw.Length - n)) { }
            Assert.Equal(raw.Length, BitConverter.ToInt32(raw, 0));
            Assert.Equal(text, Encoding.UTF8.GetString(raw, 4, raw.Length - 4));

            var reader = new NetworkStreamPlus(peer.GetStream(), "YOUR_STREAM_KEY");
            reader.Read(out string received, 65001);
            Assert.Equal(text, received);
            client.Close();
            reader.Read(out received, 65001);
            Assert.Null(received);
        }

        [Fact]
        public void PushedMessagesParseByRequestType()
        {
            var tree = new SysaNiaMessageData("<Message><RequestType>设备树</RequestType><SUB><ai>1</ai></SUB><dev><di>7</di></dev></Message>");
            Assert.Equal(SysaniaMessageType.handleDevice, tree.type);
            Assert.Equal("7", ((DataSet)tree.desData).Tables["dev"].Rows[0]["di"]);

            var status = new SysaNiaMessageData("<Message><RequestType>服务端业务消息</RequestType><Msg>在线</Msg><popupEventModelType>2</popupEventModelType>"
                + "<devDi>1</devDi><devSid>10001</devSid><tunnelID>3</tunnelID><tunnelIndex>1</tunnelIndex></Message>");
            Assert.Equal(SysaniaMessageType.deviceRealStauts, status.type);
            Assert.True(status.veriSysaniaServerMsgParams());
            Assert.Equal("10001", status.devSid);

            var version = new SysaNiaMessageData("<Message><RequestType>设备版本</RequestType><businessType>10</businessType><Msg>V2.1</Msg></Message>");
            Assert.Equal(SysaniaMessageType.ReturnDeviceVersion, version.type);
            Assert.Equal(10, version.businessType);
            Assert.Equal("V2.1", version.desData);

            Assert.Null(new SysaNiaMessageData("<RequestType>设备树</RequestType>").desData);
            Assert.Null(new SysaNiaMessageData("<Message><RequestType>设备版本</RequestType><businessType>x</businessType></Message>").desData);
        }

        [Fact]
        public void EnumTextsMapBothWays()
        {
            Assert.Equal("请求查询", EnumToString.GetName(SysaniaMessageType.SQLWithReceipt));
            Assert.Equal("删除控制器", SysaniaMessageType.TYPE_Respond_DeleteDevice.GetName());
            Assert.Equal("OLD_VERSION", TTSType.OLD_VERSION.GetName());
            Assert.Equal("3", ((TuzResult)3).GetName());
            Assert.Equal(SysaniaMessageType.NonSqlControlCmd, EnumToString.GetValue(typeof(SysaniaMessageType), "非SQL请求"));
            Assert.Equal(SysaniaMessageType.LoginRequest, EnumToString.GetValue(typeof(SysaniaMessageType), "LoginRequest"));
            Assert.Throws<ArgumentException>(() => EnumToString.GetValue(typeof(SysaniaMessageType), "未知"));
            Assert.Contains(EnumToString.GetEnumList<TuzResult>(), m => (TuzResult)m.Value == TuzResult.ACK_FULL && m.Description == "数据库满");
        }

        [Fact]
        public void ConfigFileIsReadAndWrittenBack()
        {
            var file = Path.Combine(ServerFixture.Run, "config.ini");
            File.WriteAllText(file, "[ipcamera]\nserverIP = 10.0.0.5\nEnalbeIpCamera=1\n\n[common]\nttsType=0\n[fingerDevice]\nfingerInter=3\nDeviceIndex=2\n");

            AppConfig.Instance.init(file);
            Assert.Equal("10.0.0.5", AppConfig.Instance.serverIP);
            Assert.True(AppConfig.Instance.EnalbeIpCamera);
            Assert.Equal(TTSType.OLD_VERSION, AppConfig.Instance.ttsType);
            Assert.Equal(1220, AppConfig.Instance.serverPort);
            AppConfig.Instance.serverPort = 1300;
            Assert.Equal(1300, IniFileHelper.GetInt("ipcamera", "serverPort", 0, file));
            Assert.Equal("0", IniFileHelper.GetString("common", "debugModel", "", file));

            DeviceConfig.Instance.init(file);
            Assert.Equal(3, DeviceConfig.Instance.fingerInter);
            Assert.IsType<ZKFS200>(DeviceConfig.Instance.device);
        }

        [Fact]
        public void TuZFramesCarryIdAndXorChecksum()
        {
            var device = new TuZComboDevice();
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var frame = (byte[])typeof(TuZComboDevice).GetMethod("getFirstTimeData", flags).Invoke(device, new object[] { 300 });
            Assert.Equal(new byte[] { 0xF5, 0x01, 0x01, 0x2C, 0x01, 0x00, 0x01 ^ 0x01 ^ 0x2C ^ 0x01, 0xF5 }, frame);

            var getResult = typeof(TuZComboDevice).GetMethod("getResult", flags);
            var reply = new byte[] { 0xF5, 0x01, 0x00, 0x00, 0x05, 0x00, 0x01 ^ 0x05, 0xF5 };
            Assert.Equal("没有这个用户", getResult.Invoke(device, new object[] { reply }));
            reply[6] ^= 0xFF;
            Assert.Equal("数据校验失败", getResult.Invoke(device, new object[] { reply }));
        }

        [Fact]
        public void TradeFramesEscapeAndCheckSum()
        {
            var trade = new gFunction.Trade();
            var frame = trade.Encoder(0x0102, 0x07, new byte[] { 0xB7, 0xBE, 0x05 });
            Assert.Equal(new byte[] { 0xB7, 0x01, 0x01, 0x02, 0x07, 0x07, 0xBE, 0xBF, 0xBE, 0xBD, 0x05, 0x01, 0x8C, 0xB7 }, frame);
            byte[] data = null;
            Assert.Equal("B70101020707B7BE05018CB7", trade.Decoder(frame, ref data));

            Func<byte[]> reply = () => new byte[] { 0xB7, 0x02, 0x01, 0x02, 0x03, 0xAA, 0xBE, 0xBF, 0xCC, 0x02, 0x35, 0xB7, 0x00 };
            Assert.Equal("AAB7CC", trade.Decoder(reply(), 0x0102, ref data));
            Assert.Equal(new byte[] { 0xAA, 0xB7, 0xCC }, data);
            Assert.Equal("Err:非请求终端的应答包！", trade.Decoder(reply(), 0x0103, ref data));
            var bad = reply();
            bad[5] = 0xAB;
            Assert.Equal("Err:校验和错误！", trade.Decoder(bad, 0x0102, ref data));
        }
    }

    /// <summary>
    /// SQLFireBird against a scripted peer. The request queue and NetWorkPlus are process-wide, so
    /// these run in the server collection and give the link back afterwards.
    /// </summary>
    [Collection("Server")]
    public class BasicLinkTests
    {
        [Fact]
        public void RepliesParseToTheirResults()
        {
            Assert.Equal(2, new SysaNiaMessageData("<Message><RequestType>请求登录</RequestType><Result>2</Result></Message>").desData);
            Assert.Equal(false, new SysaNiaMessageData("<Message><RequestType>请求操作</RequestType><Result>false</Result></Message>").desData);
            var nonSql = new SysaNiaMessageData("<Message><RequestType>非SQL请求</RequestType><RequestID>17</RequestID><Result>True</Result><Source>ok</Source></Message>");
            Assert.Equal(17, nonSql.requestID);
            Assert.Equal("ok", nonSql.additionalMsg);
            var rows = (DataTable)new SysaNiaMessageData("<Message><RequestType>请求查询</RequestType><Record><UI>1</UI></Record><Record><UI>2</UI></Record></Message>").desData;
            Assert.Equal(new object[] { "1", "2" }, new[] { rows.Rows[0]["UI"], rows.Rows[1]["UI"] });
            Assert.Empty(((DataTable)new SysaNiaMessageData("<Message><RequestType>请求查询</RequestType></Message>").desData).Rows);
        }

        [Fact]
        public void RequestsGoOutAsXmlAndMatchTheirReplies()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string savedIp = EnvironmentInfo.ServerIp, savedPort = EnvironmentInfo.serverPort;
            var savedClient = NetWorkPlus.Instance.sockClient;
            EnvironmentInfo.ServerIp = "127.0.0.1";
            EnvironmentInfo.serverPort = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            var commands = new List<string>();
            var replies = new Queue<Func<string, string>>(new Func<string, string>[]
            {
                cmd => "<Message><RequestType>请求查询</RequestType><RequestID>0</RequestID><Record><UNM>a&amp;b</UNM></Record></Message>",
                cmd => null,
                cmd => "<Message><RequestType>非SQL请求</RequestType><RequestID>" + (int.Parse(DalsaVo.Text.RegexPlus.getRegexData("RequestID", cmd)) + 1) + "</RequestID><Result>True</Result></Message>",
            });
            new Thread(() =>
            {
                try
                {
                    using (var peer = listener.AcceptTcpClient())
                    using (var stream = new NetworkStreamPlus(peer.GetStream(), "YOUR_STREAM_KEY"))
                    {
                        while (replies.Count > 0)
                        {
                            stream.Read(out string cmd, 65001);
                            commands.Add(cmd);
                            var reply = replies.Dequeue()(cmd);
                            if (reply != null)
                                stream.Write(reply, 65001);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            try
            {
                Assert.True(NetWorkPlus.Instance.initNetwork());
                var client = NetWorkPlus.Instance.sockClient;
                new Thread(() =>
                {
                    var stream = new NetworkStreamPlus(client.GetStream(), "YOUR_STREAM_KEY");
                    try
                    {
                        for (string text = ""; text != null; stream.Read(out text, 65001))
                            if (text.Length > 0)
                                new SysaNiaMessageData(text);
                    }
                    catch (Exception)
                    {
                    }
                }) { IsBackground = true }.Start();

                var table = SQLManagement.SendWithReceipt("select unm from usr where ui<2 and unm=:unm", new Dictionary<string, string> { { "unm", "a&b" } }, 2000);
                Assert.Equal("a&b", table.Rows[0]["UNM"]);
                Assert.Contains("<RequestType>请求查询</RequestType>", commands[0]);
                Assert.Contains("<Sql>select unm from usr where ui<2 and unm=:unm</Sql>", commands[0]);
                Assert.Contains("<unm>a&amp;b</unm>", commands[0]);

                Assert.Throws<SysaniaException>(() => SQLManagement.SendWithReceipt("select 1 from rdb$database", 300));
                Assert.Throws<SysaniaException>(() => SQLManagement.SendNoSqlWithNoReceipt("远程开门", null, "控制命令", "A1", 300));
                Assert.Contains("<ProtocolType>A1</ProtocolType>", commands[2]);
                client.Close();
            }
            finally
            {
                typeof(NetWorkPlus).GetProperty("sockClient").SetValue(NetWorkPlus.Instance, savedClient);
                EnvironmentInfo.ServerIp = savedIp;
                EnvironmentInfo.serverPort = savedPort;
                listener.Stop();
            }
        }
    }
}
