/*
 * Tests the 011 service layer in two groups. The first group builds a fresh ACCESS.AD file in the
 * run folder and uses the LocalDataManagement singleton to write it and read it back; that
 * singleton keeps the loaded file as shared state. The second group runs against the server
 * fixture's database, which all tests in the "Server" collection share. Those tests write rows
 * through the client (or directly with Db) and read them back through the service classes the
 * screens use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.AccessSystem;
using CmdType = TorriMex.ServiceOperation.Cmd.CmdType;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using Xunit;

namespace TorriMex.Tests
{
    /// <summary>
    /// Part 011 logic that needs no server: the offline card file ACCESS.AD and its records.
    /// </summary>
    public class ServiceOperationTests
    {
        /// <summary>
        /// An empty ACCESS.AD as the controller writes it: 112-byte header with "AuthNum", empty blocks, CRC at the end.
        /// </summary>
        private static string emptyAccessFile()
        {
            // The size is the 112-byte header plus the block areas, with 4 bytes for the CRC at
            // the end. The header text is copied to offset 0, and the rest stays zero.
            byte[] data = new byte[112 + 12800 + 512 + 2048 + 2048 + 16 + 4096 + 4];
            Encoding.ASCII.GetBytes("SYSANIA V1 AuthNum:00").CopyTo(data, 0);
            // The CRC covers everything between the header and the CRC itself, from offset 112 for
            // data.Length - 116 bytes. It is stored with BitConverter, so it uses the machine's
            // byte order.
            BitConverter.GetBytes(CRC32.GetCRC32Str(data, 112, data.Length - 116)).CopyTo(data, data.Length - 4);
            // The name starts with a Guid, so each test gets its own file.
            string file = Path.Combine(ServerFixture.Run, Guid.NewGuid() + "ACCESS.AD");
            File.WriteAllBytes(file, data);
            return file;
        }

        [Fact]
        public void PrivilegeAndTimeGroupRoundTripThroughAccessFile()
        {
            string file = emptyAccessFile();
            LocalDataManagement local = LocalDataManagement.Instance;
            // The file must be loaded before update is called, because update writes into the file
            // that is loaded.
            Assert.True(local.loadFileData(file));

            // Times are packed as hex digits HHMMSS. For example, 0x090000 is 09:00:00.
            NewTimeGroup group = new NewTimeGroup { time1Start = 0x090000, time1End = 0x120000, unlockType1 = UnlockType.Remote };
            // time2S is set as a DateTime. The reload is expected to give time2Start 0x134530 for
            // 13:45:30.
            group.time2S = DateTime.Today.AddHours(13).AddMinutes(45).AddSeconds(30);
            group.time2E = DateTime.Today.AddHours(17);
            Assert.True(local.update(group));
            // update assigns group.localIndex, so the week schedule can only point at the group
            // once that call has run.
            var week = new ScheduleInfo { dt1 = (byte)group.localIndex };
            Assert.True(local.update(week));
            PriInfo pri = new PriInfo { name = "张三", cardNo = 12345678, fingerCrc = 0xABCDEF01, password = "1234", adminNumber = 1, isCombo = true,
                verifyType = (byte)NewVerifyType.Combo, unlockType = (byte)UnlockType.Manual, expirationDate = new DateTime(2030, 1, 2, 3, 4, 5), scheduInfo = week };
            Assert.True(local.update(pri));

            // The file is reloaded so that every check below reads what was written to disk, not
            // what is still in memory.
            Assert.True(local.loadFileData(file));
            NewTimeGroup readGroup = local.timeDic[0];
            Assert.Equal(0x134530, readGroup.time2Start);
            Assert.Equal("09:00:00-12:00:00 13:45:30-17:00:00", readGroup.info);
            Assert.Equal(UnlockType.Remote, readGroup.unlockType1);
            // The key is the card number as eight hex digits followed by fingerCrc. For example,
            // 12345678 is 00BC614E, and appending ABCDEF01 gives the key used here.
            PriInfo read = local.getPriDic()["00BC614EABCDEF01"];
            Assert.Equal(0, read.localIndex);
            Assert.Equal("张三", read.name);
            Assert.Equal("1234", read.password);
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5), read.expirationDate);
            Assert.True(read.isCombo);
            Assert.Equal(1, read.adminNumber);
            Assert.Equal((byte)UnlockType.Manual, read.unlockType);
            // The privilege's schedule resolves to the same time group that was read back at slot
            // 0.
            Assert.Equal(readGroup.info, read.scheduInfo.timeGroup1.info);

            // The empty values, DateTime.MinValue and "", must also survive a write and a reload.
            read.expirationDate = DateTime.MinValue;
            read.password = "";
            Assert.True(local.update(read));
            Assert.True(local.loadFileData(file));
            Assert.Equal(DateTime.MinValue, local.priDic[0].expirationDate);
            Assert.Equal("", local.priDic[0].password);
            File.Delete(file);
        }

        [Fact]
        public void DamagedAccessFileIsRefused()
        {
            string file = emptyAccessFile();
            Assert.True(LocalDataManagement.Instance.loadFileData(file));
            Assert.True(LocalDataManagement.Instance.update(new PriInfo { name = "王五", cardNo = 7 }));
            byte[] data = File.ReadAllBytes(file);
            // Byte 115 lies inside the area the CRC covers. Flipping it makes the stored CRC
            // wrong, so loadFileData is expected to return false.
            data[112 + 3] ^= 0xFF;
            File.WriteAllBytes(file, data);
            Assert.False(LocalDataManagement.Instance.loadFileData(file));
            File.Delete(file);
        }
    }

    /// <summary>
    /// The 011 service layer as the screens call it, against the server stand-in and its database.
    /// </summary>
    [Collection("Server")]
    public class ServiceOperationServerTests
    {
        /// <summary>A YK cabin added with the add-controller screen's checks and steps.</summary>
        static YKCabinDevice addCabin(string name, string ip, string no)
        {
            // The IP and the number must not be in use yet. Each test uses its own values because
            // the database is shared across the collection.
            var dev = new YKCabinDevice { deviceName = name, ipAddress = ip, deviceId = no };
            Assert.False(dev.ContainThisControllerIP(ip));
            Assert.False(dev.ContainThisController(long.Parse(no)));
            Assert.True(dev.AddDevice());
            var list = new List<CabinDevice>();
            // The cabin is read back from the database, so the returned device has its stored sid.
            new DeviceManagement().getAllCabinDevice(list);
            return Assert.IsType<YKCabinDevice>(list.Single(d => d.deviceName == name));
        }

        [Fact]
        public void DayTableEventsAreReadNewestFirstWithTheirDefinition()
        {
            // The day table is named H plus yyyyMMdd, and ETM holds the time in the form
            // CommonHandler converts to.
            long etm = CommonHandler.DateTimeTolong(new DateTime(2021, 3, 4, 8, 30, 15));
            Db.Exec("create table H20210304 (VI BIGINT, DI INTEGER, ETM BIGINT, ET INTEGER, ER INTEGER, SA INTEGER, SB INTEGER, SC INTEGER, SD INTEGER, SR INTEGER, EI INTEGER, EO INTEGER, EP INTEGER, EC BIGINT)");
            Db.Exec("insert into ed(et,ek,ed,ee) values (4321,1,'服务测试','服务测试详情')");
            Db.Exec("insert into H20210304 values (1,5,:etm,4321,2,0,0,0,0,0,0,0,0,77)", "etm", etm);
            Db.Exec("insert into H20210304 values (2,5,:etm,4321,3,0,0,0,0,0,0,0,0,null)", "etm", etm);
            // Row 3 has event type 4322, which has no ed definition. The check below expects only
            // rows 2 and 1, in that order.
            Db.Exec("insert into H20210304 values (3,5,:etm,4322,1,0,0,0,0,0,0,0,0,null)", "etm", etm);

            var events = new List<Event>();
            new EventManagement().getAllEvent(events, "H20210304");
            Assert.Equal(new long[] { 2, 1 }, events.Select(e => e.sid));
            // events[1] is the row with VI 1. Its ER 2 and EC 77 are expected to come back as er
            // and cardID.
            var first = events[1];
            Assert.Equal(5, first.di);
            Assert.Equal(new DateTime(2021, 3, 4, 8, 30, 15), first.eventTime);
            Assert.Equal("服务测试", first.sysaniaEvent.eventName);
            // The ed row's ek of 1 is expected to give ImportantEvent.
            Assert.Equal(EventLevel.ImportantEvent, first.sysaniaEvent.eventLevel);
            Assert.Equal(2, first.sysaniaEvent.er);
            Assert.Equal(77, first.sysaniaEvent.cardID);
        }

        [Fact]
        public void RemoteCommandRowNamesTheCenterSenderOnlyOnce()
        {
            var cabin = addCabin("服务舱三", "10.5.0.3", "512347");
            EnvironmentInfo.username = "admin";
            // The remote command is expected to record this center name as its sender. The next
            // command records the plain username.
            EnvironmentInfo.sepcialRemoteUsername = "中心值班";
            Assert.True(cabin.sendRemoteCommand(RemoteControlType.CloseCabinDoor));
            // A CmdMode command with parm1 1 and parm2 2 is stored as a RemoteCmd row.
            Assert.True(new CmdInfo { device = cabin, cmdType = CmdType.CmdMode, parm1 = 1, parm2 = 2 }.excuteCmd());

            var rows = Db.Query("select * from cht where di=:di order by ci", "di", cabin.sid).Rows;
            var cmds = rows.Cast<System.Data.DataRow>().Select(r => { var c = new CmdInfo(); c.fillData(r); return c; }).ToList();
            // The rows are in ci order, so the center name appears only in the first row.
            Assert.Equal(new[] { "中心值班", "admin" }, cmds.Select(c => c.sender));
            Assert.All(cmds, c => Assert.Equal(CmdType.RemoteCmd, c.cmdType));
            // The cabin-door close is expected to be stored with the general Close value in parm1.
            Assert.Equal((byte)RemoteControlType.Close, cmds[0].parm1);
            Assert.Equal(2, cmds[1].parm2);
        }
    }
}
