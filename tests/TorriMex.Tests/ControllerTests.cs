using System;
using System.Collections.Generic;
using System.Linq;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common.Events.Application;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.Module.Controller;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Voice;
using Xunit;

namespace TorriMex.Tests
{
    [Collection("Server")]
    public class ControllerTests
    {
        public ControllerTests(ServerFixture server)
        {
            TestWindows.Init(WindowNames.AddController, WindowNames.AccessGroup, WindowNames.AddCamera, WindowNames.MilaNixCabinStatus, WindowNames.AccessSepcial, WindowNames.DeviceSetting, WindowNames.ShowCameraList);
        }

        static AccessDevice addAccessDevice(string name)
        {
            Db.Exec("insert into device(did,dt,dnm,ai,ip) values(0,1,:dnm,0,'10.1.1.1')", "dnm", name);
            int di = int.Parse(Db.Query("select di from device where dnm=:dnm", "dnm", name).Rows[0]["di"].ToString());
            return new DeviceManagement().getAccessDeviceBySid(di);
        }

        [Fact]
        public void AddedYKControllerIsFoundAndRefusedTheSecondTime()
        {
            var vm = new AddControllerViewModel(new Device());
            vm.Brand = DeviceTypeShow.YKCabin;
            vm.DevId = "517001";
            vm.DevName = "YKCabin7001";
            vm.IP = "10.7.0.1";
            vm.AddNewCommand.Execute();

            var list = new List<CabinDevice>();
            new DeviceManagement().getAllCabinDevice(list);
            var cabin = Assert.IsType<YKCabinDevice>(list.Single(d => d.deviceName == "YKCabin7001"));
            Assert.Equal("10.7.0.1", cabin.ipAddress);
            Assert.Equal(517001, Convert.ToInt64(cabin.deviceId, 16));

            // The second add is refused with a message box (WPF, which Mono lacks) and stores nothing.
            var again = new AddControllerViewModel(new Device()) { Brand = DeviceTypeShow.YKCabin, DevId = "517001", DevName = "YKCabin7002", IP = "10.7.0.2" };
            Assert.ThrowsAny<Exception>(() => again.AddNewCommand.Execute());
            new DeviceManagement().getAllCabinDevice(list);
            Assert.DoesNotContain(list, d => d.deviceName == "YKCabin7002");
        }

        [Fact]
        public void AddedAccessControllerTakesRequests()
        {
            Assert.True(addAccessDevice("Request7007").CanSendAccessRequest());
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
            Assert.Contains(newVoices, f => f.VoiceName == "Voice7005" && !f.IsDefault);
            var leds = new List<VoiceFile>();
            new VoiceFileManagement().getVoiceFileList(leds, (byte)CabinDataType.LEDData);
            Assert.DoesNotContain(leds, f => f.VoiceName == "Voice7005");
        }

        [Fact]
        public void MilaNixStatusMessageFillsTheStatus()
        {
            var vm = new MilaNixCabinStatusViewModel(new MilaNixCabinDevice { sid = 7008 });
            vm.EventAggregator.GetEvent<GetNetWorkData>().Publish(new SysaNiaMessageData("<Message><RequestType>MilaNixStatus</RequestType><source>7008</source>" +
                "<Record><date>2026-12-14 08:00:00</date><RecordNum>12</RecordNum><renNum>1</renNum><lock>1</lock><Fcalarm>0</Fcalarm><Bs>0</Bs></Record></Message>"));

            Assert.Equal("12", vm.Status.RecordNum);
            Assert.Equal("有人", vm.Status.Ren);
            Assert.Equal("上锁", vm.Status.LockStatus);
            vm.Close();
        }

        [Fact]
        public void SingleSpecialControlIsSavedAndReadBack()
        {
            var device = addAccessDevice("Special7009");
            var vm = new AccessSepcialSettingViewModel(device, true);
            vm.CurrentGroup.SinglePriType = SinglePriOperationType.Single;
            vm.CurrentGroup.timer1Enable = true;
            vm.CurrentGroup.time1S = DateTime.Today.AddHours(8.5);
            vm.SaveCommand.Execute();

            var single = AccessSpecialManagement.Instance.getSingleByDevice(device);
            Assert.Equal(SinglePriOperationType.Single, single.SinglePriType);
            Assert.True(single.timer1Enable);
            Assert.Equal(83000, single.time1Start);
        }

        [Fact]
        public void ComboSpecialControlOutputsAreSavedAndReadBack()
        {
            var device = addAccessDevice("Special7010");
            var vm = new AccessSepcialSettingViewModel(device, false);
            vm.PriType = PriOperationType.Combo;
            Assert.True(vm.CurrentGroup.showOutput);
            vm.CurrentGroup.outPut2 = true;
            vm.SaveCommand.Execute();

            var combo = AccessSpecialManagement.Instance.getComboByDevice(device);
            Assert.Equal(PriOperationType.Combo, combo.PriType);
            Assert.True(combo.outPut2);
            Assert.False(combo.outPut1);
        }

        [Fact]
        public void IntercomCameraIsAddedToADoorWithItsSettings()
        {
            var device = addAccessDevice("Intercom7011");
            var vm = new AddCameraViewModel(device, new List<string> { "A门" }, true, null, new List<CameraTunnel> { CameraTunnel.DoorA });
            var intercom = Assert.IsType<IPCamera>(vm.CameraList.Single(c => c.canTalk));
            vm.CurrentCamera = intercom;
            intercom.IP = "10.7.0.11";
            intercom.openDoorType = vm.OpenTypeList.IndexOf("远程开门");
            intercom.requestHoldSeconds = 30;
            vm.SaveCommand.Execute();

            Assert.True(vm.MakeChange);
            var camera = Assert.IsType<IPCamera>(CameraManagement.Instance.getCameraListByDevice(device).Single());
            Assert.Equal(CameraTunnel.DoorA, camera.DeviceTunnel);
            Assert.Equal("10.7.0.11", camera.IP);
            Assert.Equal("远程开门", camera.openDoorTypeName);
            Assert.Equal(30, camera.requestHoldSeconds);
        }

        [Fact]
        public void ChosenOfTwoSameNamedCamerasIsShown()
        {
            var device = new Device();
            var cameras = new List<CameraBase> { new IPCamera(device) { IP = "10.7.0.21", DeviceTunnel = CameraTunnel.DoorA }, new IPCamera(device) { IP = "10.7.0.22", DeviceTunnel = CameraTunnel.DoorA } };
            var vm = new ShowCameraListViewModel(cameras, false);
            object shown = null;
            vm.EventAggregator.GetEvent<ShowCameraEvent>().Subscribe(c => shown = c);
            // The combo box sets both when the second entry is picked.
            vm.SelectIndex = 1;
            vm.SelectTunnel = vm.TunnelList[1];
            vm.SaveCommand.Execute();

            Assert.Same(cameras[1], shown);
        }

        [Fact]
        public void FingerChannelRolesAreNamed()
        {
            var vm = new AccessDeviceSettingViewModel(addAccessDevice("Finger7012"));
            Assert.Equal(new[] { "未启用", "离开报警", "维护模式", "组合进", "组合出" }, vm.FingerDoorList.Select(d => d.doorName));
        }
    }
}
