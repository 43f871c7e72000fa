using System.Collections.Generic;
using DalsaVo;
using TorriMex.Basic;
using Xunit;

namespace TorriMex.Tests
{
    [Collection("Server")]
    public class ServerTests
    {
        public ServerTests(ServerFixture server)
        {
        }

        [Fact]
        public void InsertWithBinaryParameterReadsBack()
        {
            var sound = new byte[] { 0, 60, 38, 39, 255, 1, 2 };
            var data = new Dictionary<string, string> { { "BIN_DATA", EncodeAndDecode.uuencode(sound) } };
            Assert.True(SQLManagement.SendWithNoReceipt("insert into snd(sd,sname,stype) values (:BIN_DATA,'门铃',1) ", data));

            var table = SQLManagement.SendWithReceipt("select sd from snd where sname=:sname", new Dictionary<string, string> { { "sname", "门铃" } });
            Assert.Equal(sound, EncodeAndDecode.uudecode(table.Rows[0]["sd"].ToString()));
            Assert.False(SQLManagement.SendWithNoReceipt("update nosuchtable set x=1"));
        }
    }
}
