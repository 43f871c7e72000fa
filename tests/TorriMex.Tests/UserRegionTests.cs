/*
 * Drives user and region jobs through their view models, with each window replaced by NoWindow,
 * against the shared server fixture. Each test instance gets a new container and event aggregator
 * from TestWindows.Init. It records every region tree the server pushes through GetNetWorkData.
 * Results are checked by reading them back through UserManagement, or by waiting for a pushed
 * tree. The user names differ per test because the database lasts for the whole collection.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using DalsaVo;
using Microsoft.Practices.Prism.Events;
using TorriMex.Basic;
using TorriMex.Common.Events.Application;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.Module.Region.ViewModels;
using TorriMex.Module.User;
using TorriMex.Module.User.ViewModels;
using TorriMex.ServiceOperation.Region;
using TorriMex.ServiceOperation.User;
using Unity;
using Xunit;

namespace TorriMex.Tests
{
    /// <summary>
    /// User and region jobs through their view models against the server stand-in; windows are
    /// replaced by a window that does nothing.
    /// </summary>
    [Collection("Server")]
    public class UserRegionTests
    {
        /// <summary>
        /// Password boxes reach the view models through commands, so the text is passed as the
        /// command parameter.
        /// </summary>
        static void Type(ICommand passwordBox, string text)
        {
            passwordBox.Execute(text);
        }

        readonly IEventAggregator events;
        /// <summary>
        /// trees is filled by the GetNetWorkData subscriber and read by pushedRegion, and both
        /// places take the lock.
        /// </summary>
        readonly List<DataSet> trees = new List<DataSet>();
        readonly UserManagement users = UserManagement.Instance;

        public UserRegionTests(ServerFixture server)
        {
            events = TestWindows.Init(WindowNames.Login, WindowNames.AddUser, WindowNames.UserEdit, WindowNames.ChangeUserPassword,
                WindowNames.UserVerifyEdit, Module.Region.WindowNames.AddRegion).Resolve<IEventAggregator>();
            events.GetEvent<GetNetWorkData>().Subscribe(m =>
            {
                // Only RefreshRegionTree messages are kept. Their desData is the whole region tree
                // as a DataSet.
                if (m.type == SysaniaMessageType.RefreshRegionTree)
                    lock (trees) trees.Add((DataSet)m.desData);
            });
        }

        /// <summary>Waits for a pushed tree that holds a region of the name and gives that region.</summary>
        ControllerRegion pushedRegion(string name)
        {
            ControllerRegion found = null;
            // Each try rebuilds the regions from the SUB table of the newest tree. If no match
            // turns up within 10000 ms, pushedRegion returns null.
            SpinWait.SpinUntil(() =>
            {
                var regions = new Dictionary<int, ControllerRegion>();
                lock (trees)
                    if (trees.Count > 0)
                        new RegionManagement().getBackgroundRegionWithNoHierarchical(regions, trees[trees.Count - 1].Tables["SUB"]);
                found = regions.Values.FirstOrDefault(r => r.regionName == name);
                return found != null;
            }, 10000);
            return found;
        }

        [Fact]
        public void LoginChecksNameAndPassword()
        {
            bool loggedIn = false;
            events.GetEvent<LoginSuccess>().Subscribe(o => loggedIn = true);
            var login = new LoginViewModel { Username = "" };
            Assert.Equal("用户名不能为空", login.Error);
            // verifyUser returns 0 for a wrong password and 1 for a match.
            Assert.Equal(0, users.verifyUser("admin", "wrong"));

            login.Username = "admin";
            Type(login.ChangePasswordCommand, "admin");
            login.LoginCommand.Execute();
            Assert.True(loggedIn);
            // After login, EnvironmentInfo.password holds the MD5 of the typed password, not the
            // text itself.
            Assert.Equal(EncodeAndDecode.createMD5("admin"), EnvironmentInfo.password);
        }

        [Fact]
        public void AddedUserIsFoundKeepsItsNameUniqueAndIsDeleted()
        {
            var add = new AddUserViewModel { Username = "teller1", Level = UserPrivilege.SeniorUser };
            Type(add.ChangePasswordCommand, "pass1");
            Type(add.ChangePasswordCommand2, "pass2");
            // The error only clears once the second box matches the first.
            Assert.Equal("两次输入的密码不一致", add.Error);
            Type(add.ChangePasswordCommand2, "pass1");
            add.SaveCommand.Execute();

            Assert.True(add.MakeChange);
            var stored = users.getUserByUserName("teller1");
            Assert.Equal(UserPrivilege.SeniorUser, users.findUserById(stored.sid).level);
            Assert.Equal(1, users.verifyUser("teller1", "pass1"));
            // Adding a name that already exists returns 2. A successful add returns 0.
            Assert.Equal(2, users.addUser("teller1", "other", 2));
            var list = new List<object>();
            users.getAllUser(list);
            Assert.Contains(list.Cast<UserInfo>(), u => u.username == "teller1");

            Assert.True(stored.deleteUser());
            // After deleteUser, looking up the name gives null.
            Assert.Null(users.getUserByUserName("teller1"));
        }

        [Fact]
        public void PasswordChangeNeedsTheOldPassword()
        {
            Assert.Equal(0, users.addUser("teller2", "old1", 2));
            var change = new ChangeUserPasswordViewModel(users.getUserByUserName("teller2"));
            Type(change.ChangePasswordCommand, "wrong");
            Type(change.ChangePasswordCommand2, "new1");
            Type(change.ChangePasswordCommand3, "new1");
            // The old password is checked against the stored user even though both new passwords
            // match.
            Assert.Equal("原密码错误", change.Error);

            Type(change.ChangePasswordCommand, "old1");
            change.SaveCommand.Execute();
            Assert.True(change.MakeChange);
            Assert.Equal(1, users.verifyUser("teller2", "new1"));
            Assert.Equal(0, users.verifyUser("teller2", "old1"));
        }

        [Fact]
        public void EditedLevelIsStored()
        {
            Assert.Equal(0, users.addUser("teller3", "pass3", 2));
            var edit = new UserEditViewModel(users.getUserByUserName("teller3"));
            // The level and verifyOther are changed on CurrentUser directly. SaveUserCommand then
            // stores them, and the read below confirms they reached the server.
            edit.CurrentUser.level = UserPrivilege.SeniorUser;
            edit.CurrentUser.verifyOther = true;
            edit.SaveUserCommand.Execute();

            Assert.True(edit.MakeChange);
            var stored = users.getUserByUserName("teller3");
            Assert.Equal(UserPrivilege.SeniorUser, stored.level);
            Assert.True(stored.verifyOther);
        }

        [Fact]
        public void RegionAndSubRegionAreAdded()
        {
            var root = new ControllerRegion();
            // The root region is not in the database. Saving a child appends it to
            // root.subRegions, so subRegions[0] is the new branch.
            var add = new AddRegionViewModel(root);
            Assert.Equal("区域名称不能为空", add.Error);
            add.RegionName = "总行";
            add.SaveCommand.Execute();
            var branch = root.subRegions[0];
            var addSub = new AddRegionViewModel(branch) { RegionName = "营业厅" };
            addSub.SaveCommand.Execute();

            Assert.True(add.MakeChange && addSub.MakeChange);
            // The regions are checked in the tree the server pushes, not only in the local
            // objects.
            Assert.Equal(branch.sid, pushedRegion("总行").sid);
            Assert.Equal(branch.sid, pushedRegion("营业厅").parentRegion.sid);
        }

        [Fact]
        public void UserVerifyFollowsThePrivilegeOfTheUserLevel()
        {
            // userPri is set to the User level, so UserVerify takes its state from the User
            // privilege mode edited below.
            EnvironmentInfo.userPri = (int)UserPrivilege.User;
            var pri = users.getAllPriMode().Find(p => p.pri == UserPrivilege.User);
            var edit = new UserVerifyEditViewModel(pri);
            // NoneControl is expected to make the check visible and granted, and Invisible to turn
            // it off.
            pri.priType = PriType.NoneControl;
            pri.centerPri = PriType.Invisible;
            edit.SaveCommand.Execute();
            Assert.True(edit.MakeChange);
            Assert.True(UserVerify.Instance.Visible && UserVerify.Instance.havePri());
            Assert.False(UserVerify.Instance.canCenterVerify || UserVerify.Instance.haveCeneterPri());

            pri.priType = PriType.Invisible;
            pri.centerPri = PriType.NoneControl;
            // endTime is made equal to startTime before the second save. The checks below are
            // expected to hold even with this zero-length window.
            pri.endTime = pri.startTime;
            new UserVerifyEditViewModel(pri).SaveCommand.Execute();
            Assert.False(UserVerify.Instance.Visible || UserVerify.Instance.havePri());
            Assert.True(UserVerify.Instance.canCenterVerify && UserVerify.Instance.haveCeneterPri());
        }
    }
}
