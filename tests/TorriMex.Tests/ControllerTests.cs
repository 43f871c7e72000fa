using System.Collections.Generic;
using System.Linq;
using DalsaVo;
using Microsoft.Practices.Prism.Events;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.Dialog;
using TorriMex.Module.Controller;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.Controller.ViewModels.HY;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Voice;
using Unity;
using Xunit;

namespace TorriMex.Tests
{
    [Collection("Server")]
    public class ControllerTests
    {
        class FakeWindow : IWindow
        {
            public object DataContext { get; set; }
            public void Show() { }
            public void Close() { }
            public bool Activate() { return true; }
            public bool? ShowDialog() { return true; }
        }

        public ControllerTests(ServerFixture server)
        {
            var container = new UnityContainer();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            foreach (var name in new[] { WindowNames.AddController, WindowNames.AccessGroup, WindowNames.AddCamera })
                container.RegisterType<IWindow, FakeWindow>(name);
            ViewModelBase.InitContainer(container);
        }

        static AccessDevice addAccessDevice(string name)
        {
            Assert.True(SQLManagement.SendWithNoReceipt(string.Format("insert into device(did,dt,dnm,ai,ip) values(0,1,'{0}',0,'10.1.1.1')", name)));
            int di = int.Parse(SQLManagement.SendWithReceipt(string.Format("select di from device where dnm='{0}'", name)).Rows[0]["di"].ToString());
            return new DeviceManagement().getAccessDeviceBySid(di);
        }

        [Fact]
        public void AddedHYControllerIsFound()
        {
            var vm = new AddControllerViewModel(new Device());
            vm.Brand = DeviceTypeShow.HYCabinController;
            vm.DevId = "HY7001";
            vm.DevName = "HYCabin7001";
            vm.IP = "10.7.0.1";
            vm.MacDec = Security.EnText("HY7001", "hyxxx", 9999);
            vm.AddNewCommand.Execute();

            var list = new List<DeviceBasic>();
            new DeviceManagement().getAllController(list, 0);
            Assert.Contains(list, d => d is HYCabinDevice && d.deviceName == "HYCabin7001");
        }

        [Fact]
        public void HYCheckCodeDecodesOnlyWithItsKey()
        {
            string code = Security.EnText("HY7002", "hyxxx", 9999);
            Assert.Equal(9999, Security.DeText(code, "hyxxx", "HY7002"));
            Assert.Equal(-1, Security.DeText(code, "hyxxx", "HY7003"));
        }

        [Fact]
        public void MilaNixCheckCodeIsNeverMatched()
        {
            // AddMilaNixCabinViewModel refuses a code that is blank or whose trimmed text differs
            // from the last four characters of the generated one.
            string code = new GenerateRegisterCode().EnText("001122334455", 90);
            Assert.True(string.IsNullOrWhiteSpace(code.Substring(code.Length - 4)));
        }

        [Fact]
        public void RemoteOpenDoorCommandIsWritten()
        {
            var device = addAccessDevice("OpenDoor7003");
            var cmd = new CmdInfo { device = device, cmdType = CmdType.Basic, parm1 = (byte)RemoteControlType.OpenDoorA };
            Assert.True(cmd.excuteCmd());

            var row = SQLManagement.SendWithReceipt("select ct,cp1 from cht where di=" + device.sid).Rows[0];
            Assert.Equal((int)CmdType.RemoteCmd, int.Parse(row["ct"].ToString()));
            Assert.Equal(0x30, int.Parse(row["cp1"].ToString()));
        }

        [Fact]
        public void AccessGroupIsSavedAndReadBack()
        {
            var device = addAccessDevice("Group7004");
            var vm = new AccessGroupSettingViewModel(device);
            vm.group.r2 = GroupType.NGroup;
            vm.group.ic5 = GroupType.NCombo;
            vm.SaveCommand.Execute();

            var group = new DeviceManagement().getAccessGroup(device.sid);
            Assert.Equal(GroupType.NGroup, group.r2);
            Assert.Equal(GroupType.NCombo, group.ic5);
        }

        [Fact]
        public void StoredVoiceFileIsListedUnderItsType()
        {
            var file = new VoiceFile { VoiceName = "Voice7005", Type = CabinDataType.VoiceDataNew, fileData = new byte[] { 1, 2, 3 } };
            Assert.True(file.addVoice());

            var newVoices = new List<VoiceFile>();
            new VoiceFileManagement().getVoiceFileList(newVoices, (byte)CabinDataType.VoiceDataNew);
            Assert.Contains(newVoices, f => f.VoiceName == "Voice7005");
            var leds = new List<VoiceFile>();
            new VoiceFileManagement().getVoiceFileList(leds, (byte)CabinDataType.LEDData);
            Assert.DoesNotContain(leds, f => f.VoiceName == "Voice7005");
        }

        [Fact]
        public void CameraIsAddedToADoor()
        {
            var device = addAccessDevice("Camera7006");
            var vm = new AddCameraViewModel(device, new List<string> { "A门" }, true, null, new List<CameraTunnel> { CameraTunnel.DoorA });
            vm.CurrentCamera.IP = "10.7.0.6";
            vm.SaveCommand.Execute();

            Assert.True(vm.MakeChange);
            var camera = CameraManagement.Instance.getCameraListByDevice(device).Single();
            Assert.Equal(CameraTunnel.DoorA, camera.DeviceTunnel);
            Assert.Equal("10.7.0.6", camera.IP);
        }
    }
}
