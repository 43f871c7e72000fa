using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Input;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Xunit;

namespace TorriMex.Tests
{
    /// <summary>
    /// 008 new access control: the server screens through their view models and the NewAccess
    /// services against the server stand-in, the local screens through ACCESS.AD and EVENT.ED files.
    /// </summary>
    [Collection("Server")]
    public class NewAccessTests
    {
        class TimeGroupProbe : TimeGroupViewModel
        {
            public TimeGroupProbe(NewTimeGroup group) : base(group) { }

            /// <summary>0 when valid, else the failing slot; startNotBeforeEnd tells the two errors apart.</summary>
            public int Verify(out bool startNotBeforeEnd)
            {
                int slot = 0;
                startNotBeforeEnd = false;
                return verifyFunction(ref slot, ref startNotBeforeEnd) ? 0 : slot;
            }
        }

        class ScheduleProbe : ScheduleViewModel
        {
            public ScheduleProbe(ScheduleInfo info) : base(info) { }
            public void Load() { doLoading(); }
        }

        class ComEditProbe : ComEditViewModel
        {
            public ComEditProbe(ComboInfo combo) : base(combo) { }
            public void Load() { doLoading(); }
        }

        static int serial;
        public NewAccessTests(ServerFixture server)
        {
            TestWindows.Init("新时段编辑", "选择时段", "排班编辑", "节假日编辑", "公用和胁迫密码管理", "组合权限编辑", "选择新联网控制器");
        }

        static string Unique(string name)
        {
            return name + "#" + Interlocked.Increment(ref serial) + "#";
        }

        static int Id(string sql, string name)
        {
            return Convert.ToInt32(Db.Query(sql, "nm", name).Rows[0][0]);
        }

        static AccessTunnel Tunnel(string device, LockType lockType)
        {
            Db.Exec("insert into device (did, dt, dnm) values (:did, 2, :dnm)", "did", 0x00FF000000000000 + serial, "dnm", device);
            int di = Id("select di from device where dnm=:nm", device);
            // The schema makes channels 2 to 9 with the device; the device reports its lock type and comes online.
            Db.Exec("update ACCESS_TUNNEL set LOCK_TYPE=:lt, ON_LINE=1 where DI=:di and TUNNEL_INDEX=2", "di", di, "lt", (int)lockType);
            return AccessTunnelService.Instance.list(new DeviceTunnelQuery { devName = device }).Single(t => t.tunnelIndex == 2);
        }

        static int Person(string name, uint card, uint finger)
        {
            Db.Exec("insert into employee (NM, CARD_NO, FINGER_CRC) values (:nm, :card, :crc)", "nm", name, "card", card, "crc", finger);
            return Id("select WI from employee where NM=:nm", name);
        }

        static NewTimeGroup TimeGroup(string name)
        {
            Assert.True(new NewTimeGroup { name = name, time1Start = 0x090000, time1End = 0x180000, unlockType1 = UnlockType.Enable }.addGroup());
            return TimeGroupService.Instance.listAll(new NewTimeGroupQuery { name = name }).Single();
        }

        static string WithCrc(byte[] data, int head, string name)
        {
            BitConverter.GetBytes(CRC32.GetCRC32Str(data, head, data.Length - 4 - head)).CopyTo(data, data.Length - 4);
            string file = Path.Combine(ServerFixture.Run, Guid.NewGuid() + name);
            File.WriteAllBytes(file, data);
            return file;
        }

        [Fact]
        public void TimeGroupIsCheckedAddedPickedEditedAndDeleted()
        {
            var group = new NewTimeGroup { name = Unique("早班"), time1Start = 0x090000, time1End = 0x180000, time2Start = 0x170000, time2End = 0x200000 };
            var editor = new TimeGroupProbe(group);
            bool startNotBeforeEnd;
            Assert.Equal(2, editor.Verify(out startNotBeforeEnd));
            Assert.False(startNotBeforeEnd);
            group.time2Start = 0x210000;
            Assert.Equal(2, editor.Verify(out startNotBeforeEnd));
            Assert.True(startNotBeforeEnd);
            group.time2Start = 0x190000;
            Assert.Equal(0, editor.Verify(out startNotBeforeEnd));
            Assert.True(group.addGroup());

            var picker = new SelectTimeGroupViewModel { DeviceName = group.name };
            picker.QueryCommand.Execute();
            picker.Groups.Single().Selected = true;
            picker.SubmitCommand.Execute();
            var saved = picker.SelectedList.Single();
            Assert.Equal("09:00:00-18:00:00 19:00:00-20:00:00", saved.info);
            var record = new NewTimeGroup();
            record.fillBytes(3, saved.toBytes());
            Assert.Equal(saved.info, record.info);

            saved.time1S = DateTime.Today.AddHours(8);
            Assert.True(saved.update());
            Assert.Equal("08:00:00-18:00:00", TimeGroupService.Instance.listAll(new NewTimeGroupQuery { name = group.name }).Single().time1Info);
            Assert.True(saved.delete());
            Assert.Empty(TimeGroupService.Instance.listAll(new NewTimeGroupQuery { name = group.name }));
        }

        [Fact]
        public void ScheduleKeepsItsWeekdayGroups()
        {
            var tunnel = Tunnel(Unique("排班门"), LockType.A3);
            var day = TimeGroup(Unique("白天"));
            var night = TimeGroup(Unique("夜间"));
            Assert.True(DeviceTimeGroupService.Instance.addDeviceTimeGroup(tunnel, new List<NewTimeGroup> { day, night }));

            var editor = new ScheduleProbe(new ScheduleInfo { tunnelId = tunnel.id });
            editor.Load();
            Assert.Equal(new[] { "无", day.name, night.name }, editor.Groups.Select(g => g.name));
            editor.name = "工作日";
            editor.time1 = day.id;
            editor.time7 = night.id;
            var query = new ScheduleQuery { tunnelId = tunnel.id + "" };
            Assert.False(editor.CurrentInfo.empty(DeviceTimeGroupService.Instance.listByTunnelId(tunnel.id)));
            Assert.True(editor.CurrentInfo.add(ScheduleService.Instance.listIdAll(query)));

            var saved = ScheduleService.Instance.listAll(query).Single();
            Assert.Equal(day.name, saved.timeGroup1.name);
            Assert.Null(saved.timeGroup2);
            Assert.Equal(night.name, saved.timeGroup7.name);
            var reopened = new ScheduleProbe(saved);
            Assert.Equal(day.id, reopened.time1);
            Assert.Equal(0, reopened.time2);
        }

        [Fact]
        public void HolidaySetsTakeFreeSlotsAndKeepTheirDates()
        {
            var tunnel = Tunnel(Unique("节假日门"), LockType.A3);
            var group = TimeGroup(Unique("值班"));
            Assert.True(DeviceTimeGroupService.Instance.addDeviceTimeGroup(tunnel, new List<NewTimeGroup> { group }));
            var query = new HolidayQuery { tunnelId = tunnel.id + "" };
            foreach (var name in new[] { "春节", "国庆" })
                Assert.True(new HolidayInfo { name = name, tunnelId = tunnel.id }.add(HolidayService.Instance.listIdAll(query)));
            var sets = HolidayService.Instance.listAll(query);
            Assert.Equal(new[] { 0, 1 }, sets.Select(h => h.localIndex));

            var date = new HolidayItemInfo { info = sets[1], startDate = new DateTime(2024, 10, 1) };
            var editor = new HolidayItemViewModel(date);
            editor.timeGroup = editor.TimeGroups.Single().id;
            Assert.True(date.add());
            var saved = HolidayItemService.Instance.listAll(new HolidayItemQuery { holidayId = sets[1].id + "" }).Single();
            Assert.Equal("2024-10-01", saved.startString);
            Assert.Equal(group.name, saved.timeGroup.timeGroup.name);
        }

        [Fact]
        public void PublicPasswordIsUpToEightDigitsTypedTwice()
        {
            var editor = new PublicPasswordViewModel();
            ICommand first = editor.ChangePasswordCommand, second = editor.ChangePasswordCommand2;
            Assert.Equal("", editor.Error);
            first.Execute("123456789");
            Assert.Equal("密码" + CommonHandler.LettersLengthEroor, editor.Error);
            first.Execute("12ab");
            Assert.Equal("密码" + CommonHandler.NumericOnlyError, editor.Error);
            first.Execute("12345678");
            Assert.Equal("两次输入的密码不一致", editor.Error);
            second.Execute("12345678");
            Assert.Equal("", editor.Error);
        }

        [Fact]
        public void CombinationKeepsItsMembersForTheEditor()
        {
            var tunnel = Tunnel(Unique("组合门"), LockType.A2);
            int wi = Person(Unique("组合人"), 5001, 0);
            Assert.True(new PriInfo { wi = wi, tunnelId = tunnel.id, isCombo = true, unlockType = 1 }.add());
            var member = PriService.Instance.list(new PriQuery { tunnelId = tunnel.id + "", isCombo = "1" }).Single();
            var combo = new ComboInfo { tunnel = tunnel, tunnelId = tunnel.id, comboType = (byte)LocalComboType.COMBO_N, comboCount = 1, unlockType = 1 };
            combo.combo1.Add(member.idString);
            Assert.True(combo.add());

            var saved = ComboService.Instance.list(new ComboQuery { tunnelId = tunnel.id + "" }).Single();
            Assert.Equal(new[] { member.idString }, saved.combo1);
            var editor = new ComEditProbe(saved);
            editor.Load();
            Assert.Equal(member.name + "(5001) ", editor.Group1String);
            Assert.Equal("无", editor.ScheduleList[0].name);
        }

        [Fact]
        public void DoorPickerListsOnlyThePersonsFingerprintDoors()
        {
            var fingerDoor = Tunnel(Unique("指纹门"), LockType.A3);
            var cardDoor = Tunnel(Unique("卡门"), LockType.A2);
            int wi = Person(Unique("录指纹"), 7001, 0x55AA);
            foreach (var door in new[] { fingerDoor, cardDoor })
                Assert.True(new PriInfo { wi = wi, tunnelId = door.id, unlockType = 1 }.add());

            var picker = new SelectNewAccessViewModel(false, wi, (int)LockType.A3 + "," + (int)LockType.B3, "");
            picker.QueryCommand.Execute();
            picker.Tunnels.Single().Selected = true;
            picker.SubmitCommand.Execute();
            Assert.Equal(fingerDoor.id, picker.SelectedList.Single().id);
        }

        [Fact]
        public void EventFileIsReadAndMatchesPrivilegesByCard()
        {
            var data = new byte[68 + 2 * 32 + 4];
            data[68] = ValidByte.EVENT;
            // 2024-10-01 08:30:00, single person verified (0x02), card 123456 (0x0001E240)
            new byte[] { 0x24, 0x10, 0x01, 0x08, 0x30, 0x00, 0x02, 0x00, 0x01, 0xE2, 0x40 }.CopyTo(data, 68 + 5);
            var events = new LocalEventManagement();
            Assert.True(events.loadFileData(WithCrc(data, 68, "EVENT.ED")));

            var read = events.eventList.Single();
            Assert.Equal("123456", read.cardNoString);
            Assert.Equal(new DateTime(2024, 10, 1, 8, 30, 0), read.eventTime);
            Assert.Equal("单人验证成功", read.EventName);
            Assert.Equal(new PriInfo { cardNo = 123456 }.idString, read.idString);
        }
    }
}
