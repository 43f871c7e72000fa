using System.Collections.Generic;
using System.IO;
using DalsaVo;
using TorriMex.Basic;
using Xunit;

namespace TorriMex.Tests
{
    [Collection("Server")]
    public class ServerTests
    {
        readonly ServerFixture server;

        public ServerTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void LoginMatchesUserAndHashedPassword()
        {
            Assert.Equal(1, SQLManagement.requestLogin("admin", EncodeAndDecode.createMD5("admin")));
            Assert.Equal(0, SQLManagement.requestLogin("admin", EncodeAndDecode.createMD5("wrong")));
        }

        [Fact]
        public void QueryReturnsRowsByColumnName()
        {
            var table = SQLManagement.SendWithReceipt("select * from usr where unm='admin'");
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(EncodeAndDecode.createMD5("admin"), table.Rows[0]["psw"]);
        }

        [Fact]
        public void InsertWithBinaryParameterReadsBack()
        {
            var sound = new byte[] { 0, 60, 38, 39, 255, 1, 2 };
            var data = new Dictionary<string, string> { { "BIN_DATA", EncodeAndDecode.uuencode(sound) } };
            Assert.True(SQLManagement.SendWithNoReceipt("insert into snd(sd,sname,stype) values (:BIN_DATA,'门铃',1) ", data));

            var table = SQLManagement.SendWithReceipt("select sd from snd where sname='门铃'");
            Assert.Equal(sound, EncodeAndDecode.uudecode(table.Rows[0]["sd"].ToString()));
            Assert.False(SQLManagement.SendWithNoReceipt("update nosuchtable set x=1"));
        }

        [Fact]
        public void DeviceCommandIsDelivered()
        {
            var parms = new Dictionary<string, string> { { "Wi", "7" } };
            Assert.True(SQLManagement.SendNoSqlWithNoReceipt("下发个人权限", parms, "SaveDevicePrivilege", "0x10"));
            var received = File.ReadAllText(server.CommandFile);
            Assert.Contains("<RequestType>SaveDevicePrivilege</RequestType>", received);
            Assert.Contains("<Wi>7</Wi>", received);
        }
    }
}
