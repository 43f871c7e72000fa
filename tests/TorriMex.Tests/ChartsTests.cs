using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Module.Charts;
using TorriMex.Module.Charts.ViewModels;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Statistics;
using Xunit;

namespace TorriMex.Tests
{
    /// <summary>
    /// The numbers of the three statistics screens (013): cabin counts and cabin use, events per level
    /// and period, the device list. Events go into the day tables H&lt;yyyyMMdd&gt; of the days before
    /// today, all before the first statistics call, because StatisticsManagement keeps past days.
    /// </summary>
    [Collection("Server")]
    public class ChartsTests
    {
        const int Use = 17, Important = 9001, Emergency = 9002;
        static readonly Lazy<Dictionary<string, int>> cabins = new Lazy<Dictionary<string, int>>(PutEvents);
        static long vi = 1000;

        public ChartsTests(ServerFixture server)
        {
            _ = cabins.Value;
        }

        static int AddDevice(string name, int type, long did, int online)
        {
            Db.Exec("insert into device (did, dt, dnm, ip, onl, mv, nv, addTime) values (:did, :dt, :dnm, '10.0.0.7', :onl, 1203, 45, :at)",
                "did", did, "dt", type, "dnm", name, "onl", online, "at", CommonHandler.DateTimeTolong(new DateTime(2024, 3, 5)));
            return int.Parse(Db.Query("select di from device where dnm=:dnm", "dnm", name).Rows[0]["di"].ToString());
        }

        static void AddEvent(int daysAgo, string time, int di, int et)
        {
            var at = DateTime.Today.AddDays(-daysAgo).Add(TimeSpan.Parse(time));
            Db.Exec(string.Format("insert into H{0:yyyyMMdd} (vi, di, etm, et, er) values (:vi, :di, :etm, :et, 0)", at),
                "vi", ++vi, "di", di, "etm", CommonHandler.DateTimeTolong(at), "et", et);
        }

        static Dictionary<string, int> PutEvents()
        {
            foreach (var ed in new[] { new[] { Use, 2 }, new[] { Important, 1 }, new[] { Emergency, 0 } })
                Db.Exec("insert into ed (et, ek, ed, ee) values (:et, :ek, :ed, '')", "et", ed[0], "ek", ed[1], "ed", "统计测试" + ed[0]);
            foreach (var daysAgo in new[] { 1, 3, 10, 40 })
                Db.Exec(string.Format("create table H{0:yyyyMMdd} (VI BIGINT, DI INTEGER, ETM BIGINT, ET INTEGER, ER INTEGER, SA INTEGER, SB INTEGER, SC INTEGER, SD INTEGER, SR INTEGER, EI INTEGER, EO INTEGER, EP INTEGER, EC BIGINT, EVENTEK INTEGER, TUNNELINDEX INTEGER)",
                    DateTime.Today.AddDays(-daysAgo)));
            var ids = new Dictionary<string, int>();
            foreach (var name in new[] { "统计舱A", "统计舱B", "统计舱C" })
                ids[name] = AddDevice(name, 0, 0x2000 + ids.Count, 1);
            int a = ids["统计舱A"], b = ids["统计舱B"];
            foreach (var time in new[] { "09:05", "09:30", "09:45", "14:10" })
                AddEvent(1, time, a, Use);
            AddEvent(1, "14:20", b, Use);
            AddEvent(1, "11:00", a, Emergency);
            AddEvent(3, "09:15", b, Use);
            AddEvent(3, "20:00", b, Use);
            AddEvent(3, "12:00", b, Important);
            AddEvent(10, "15:00", ids["统计舱C"], Use);
            AddEvent(40, "08:00", a, Use);
            return ids;
        }

        static string Rows(List<StatisticsController> list)
        {
            return string.Join(",", list.Select(c => c.name + "=" + c.Count));
        }

        [Fact]
        public void CabinCountsByState()
        {
            var before = StatisticsManagement.Instance.getCabinStatistics();
            AddDevice("统计在线舱", 0x11, 0x3001, 1);
            AddDevice("统计离线舱", 0, 0x3002, 0);
            AddDevice("统计门禁", 1, 0x3003, 1);

            var cabin = StatisticsManagement.Instance.getCabinStatistics();
            Assert.Equal(before.Total + 2, cabin.Total);
            Assert.Equal(before.Online + 1, cabin.Online);
            Assert.Equal(before.OffLine + 1, cabin.OffLine);
        }

        [Fact]
        public void CabinUseRankedByCabinWithRestAsOther()
        {
            int total;
            Assert.Equal("统计舱A=4,统计舱B=3", Rows(StatisticsManagement.Instance.getUsingFrequencyList(7, out total, 5)));
            Assert.Equal(7, total);
            Assert.Equal("统计舱A=4,其它=4", Rows(StatisticsManagement.Instance.getUsingFrequencyList(30, out total, 1)));
            Assert.Equal(8, total);
        }

        [Fact]
        public void CabinUseRankedByHourWithRestAsOther()
        {
            int total;
            Assert.Equal("09:00-10:00=4,14:00-15:00=2,其它时段=1", Rows(StatisticsManagement.Instance.getUsingTimebucketList(7, out total, 2)));
            Assert.Equal(7, total);
        }

        class EventScreen : EventFrequencyViewModel
        {
            public void Load(int days)
            {
                if (days == 7) loadWeekly();
                else if (days == 30) loadMonth();
                else loadSeason();
            }

            public string Column(int series)
            {
                return string.Join(",", _seriesCollection[series].Values.Cast<double>());
            }
        }

        static EventScreen OpenEventScreen()
        {
            TestWindows.Init(WindowNames.EventDashBoard);
            return new EventScreen();
        }

        [Fact]
        public void EventScreenCountsEachLevelPerDayOfTheWeek()
        {
            var screen = OpenEventScreen();
            screen.Load(7);

            Assert.Equal("0,0,0,2,0,5,0", screen.Column(0));
            Assert.Equal("0,0,0,1,0,0,0", screen.Column(1));
            Assert.Equal("0,0,0,0,0,1,0", screen.Column(2));
            Assert.Equal(new[] { 7, 1, 1, 9 }, new[] { screen.GeneralCount, screen.ImportantCount, screen.EmergencyCount, screen.Total });
            Assert.Equal(DateTime.Today.AddDays(-1).ToShortDateString(), screen.Labels[5]);
            Assert.Equal(DateTime.Today.AddDays(-6).ToShortDateString() + "-" + DateTime.Today.ToShortDateString(), screen.Info);
        }

        [Fact]
        public void EventScreenGroupsMonthByWeeksAndSeasonByMonths()
        {
            var screen = OpenEventScreen();
            screen.Load(30);
            Assert.Equal("0,0,1,7", screen.Column(0));
            Assert.Equal("0,0,0,1", screen.Column(1));
            Assert.Equal(4, screen.Labels.Length);
            Assert.Equal(DateTime.Today.AddDays(-29).ToShortDateString() + "-" + DateTime.Today.ToShortDateString(), screen.Info);

            screen.Load(90);
            Assert.Equal("0,1,8", screen.Column(0));
            Assert.Equal("0,0,1", screen.Column(2));
            Assert.Equal(new[] { 9, 1, 1 }, new[] { screen.GeneralCount, screen.ImportantCount, screen.EmergencyCount });
            Assert.Equal(DateTime.Today.AddDays(-59).ToShortDateString() + "-" + DateTime.Today.AddDays(-30).ToShortDateString(), screen.Labels[1]);
        }

        [Fact]
        public void DeviceListShowsEveryDeviceWithItsDetails()
        {
            AddDevice("统计四代门禁", 1, 0x00FF000000000001, 1);
            Db.Exec("update device set mv=null, addTime=0 where dnm='统计舱C'");

            var rows = new DeviceManagement().getAllDevice();
            Assert.Equal(int.Parse(SQLManagement.SendWithReceipt("select count(*) from device").Rows[0][0].ToString()), rows.Count);
            var fourth = rows.Single(d => d.deviceName == "统计四代门禁");
            Assert.Equal(new[] { "0xFF000000000001", "10.0.0.7", "四代设备", "1.2.0.3", "0.0.4.5", "2024-03-05", "-上线" },
                new[] { fourth.deviceId, fourth.ipAddress, fourth.VersionString, fourth.hostVersion, fourth.firmwareVersion, fourth.addTime, fourth.IsOnlineString });
            var old = rows.Single(d => d.deviceName == "统计舱C");
            Assert.Equal(new[] { "0x2002", "三代设备", "获取失败", null }, new[] { old.deviceId, old.VersionString, old.hostVersion, old.addTime });
        }
    }
}
