using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DalsaVo;
using Microsoft.Practices.Prism.Events;
using TorriMex.Basic;
using TorriMex.Common.Events.Application;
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
        static void Type(ICommand passwordBox, string text)
        {
            passwordBox.Execute(text);
        }

        readonly IEventAggregator events;
        readonly UserManagement users = UserManagement.Instance;

        public UserRegionTests(ServerFixture server)
        {
            events = TestWindows.Init(WindowNames.Login, WindowNames.AddUser, WindowNames.UserEdit, WindowNames.ChangeUserPassword,
                WindowNames.UserVerifyEdit, Module.Region.WindowNames.AddRegion).Resolve<IEventAggregator>();
        }

        [Fact]
        public void LoginChecksNameAndPassword()
        {
            bool loggedIn = false;
            events.GetEvent<LoginSuccess>().Subscribe(o => loggedIn = true);
            var login = new LoginViewModel { Username = "" };
            Assert.Equal("用户名不能为空", login.Error);
            Assert.Equal(0, users.verifyUser("admin", "wrong"));

            login.Username = "admin";
            Type(login.ChangePasswordCommand, "admin");
            login.LoginCommand.Execute();
            Assert.True(loggedIn);
            Assert.Equal(EncodeAndDecode.createMD5("admin"), EnvironmentInfo.password);
        }

        [Fact]
        public void AddedUserIsFoundKeepsItsNameUniqueAndIsDeleted()
        {
            var add = new AddUserViewModel { Username = "teller1", Level = UserPrivilege.SeniorUser };
            Type(add.ChangePasswordCommand, "pass1");
            Type(add.ChangePasswordCommand2, "pass2");
            Assert.Equal("两次输入的密码不一致", add.Error);
            Type(add.ChangePasswordCommand2, "pass1");
            add.SaveCommand.Execute();

            Assert.True(add.MakeChange);
            var stored = users.getUserByUserName("teller1");
            Assert.Equal(UserPrivilege.SeniorUser, users.findUserById(stored.sid).level);
            Assert.Equal(1, users.verifyUser("teller1", "pass1"));
            Assert.Equal(2, users.addUser("teller1", "other", 2));
            var list = new List<object>();
            users.getAllUser(list);
            Assert.Contains(list.Cast<UserInfo>(), u => u.username == "teller1");

            Assert.True(stored.deleteUser());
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
            var add = new AddRegionViewModel(root);
            Assert.Equal("区域名称不能为空", add.Error);
            add.RegionName = "总行";
            add.SaveCommand.Execute();
            var branch = root.subRegions[0];
            var addSub = new AddRegionViewModel(branch) { RegionName = "营业厅" };
            addSub.SaveCommand.Execute();

            Assert.True(add.MakeChange && addSub.MakeChange);
            var stored = new List<ControllerRegion>();
            new RegionManagement().getAllRegion(stored);
            var storedBranch = stored.Find(r => r.sid == branch.sid);
            Assert.Equal("总行", storedBranch.regionName);
            Assert.Equal("营业厅", storedBranch.subRegions.Find(r => r.sid == branch.subRegions[0].sid).regionName);
        }

        [Fact]
        public void UserVerifyFollowsThePrivilegeOfTheUserLevel()
        {
            EnvironmentInfo.userPri = (int)UserPrivilege.User;
            var pri = users.getAllPriMode().Find(p => p.pri == UserPrivilege.User);
            var edit = new UserVerifyEditViewModel(pri);
            pri.priType = PriType.NoneControl;
            pri.centerPri = PriType.Invisible;
            edit.SaveCommand.Execute();
            Assert.True(edit.MakeChange);
            Assert.True(UserVerify.Instance.Visible && UserVerify.Instance.havePri());
            Assert.False(UserVerify.Instance.canCenterVerify || UserVerify.Instance.haveCeneterPri());

            pri.priType = PriType.Invisible;
            pri.centerPri = PriType.NoneControl;
            pri.endTime = pri.startTime;
            new UserVerifyEditViewModel(pri).SaveCommand.Execute();
            Assert.False(UserVerify.Instance.Visible || UserVerify.Instance.havePri());
            Assert.True(UserVerify.Instance.canCenterVerify && UserVerify.Instance.haveCeneterPri());
        }
    }
}
