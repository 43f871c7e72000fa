using System;
using System.IO;
using System.Text;
using DalsaVo;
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
            byte[] data = new byte[112 + 12800 + 512 + 2048 + 2048 + 16 + 4096 + 4];
            Encoding.ASCII.GetBytes("SYSANIA V1 AuthNum:00").CopyTo(data, 0);
            BitConverter.GetBytes(CRC32.GetCRC32Str(data, 112, data.Length - 116)).CopyTo(data, data.Length - 4);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "ACCESS.AD");
            File.WriteAllBytes(file, data);
            return file;
        }

        [Fact]
        public void PrivilegeAndTimeGroupRoundTripThroughAccessFile()
        {
            string file = emptyAccessFile();
            LocalDataManagement local = LocalDataManagement.Instance;
            Assert.True(local.loadFileData(file));

            NewTimeGroup group = new NewTimeGroup { time1Start = 0x090000, time1End = 0x120000, unlockType1 = UnlockType.Remote };
            group.time2S = DateTime.Today.AddHours(13).AddMinutes(45).AddSeconds(30);
            group.time2E = DateTime.Today.AddHours(17);
            Assert.True(local.update(group));
            PriInfo pri = new PriInfo { name = "张三", cardNo = 12345678, fingerCrc = 0xABCDEF01, password = "1234", adminNumber = 1, isCombo = true,
                verifyType = (byte)NewVerifyType.Combo, unlockType = (byte)UnlockType.Manual, expirationDate = new DateTime(2030, 1, 2, 3, 4, 5) };
            Assert.True(local.update(pri));

            Assert.True(local.loadFileData(file));
            NewTimeGroup readGroup = local.timeDic[0];
            Assert.Equal(0x134530, readGroup.time2Start);
            Assert.Equal("09:00:00-12:00:00 13:45:30-17:00:00", readGroup.info);
            Assert.Equal(UnlockType.Remote, readGroup.unlockType1);
            PriInfo read = local.getPriDic()["00BC614EABCDEF01"];
            Assert.Equal(0, read.localIndex);
            Assert.Equal("张三", read.name);
            Assert.Equal("1234", read.password);
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5), read.expirationDate);
            Assert.True(read.isCombo);
            Assert.Equal(1, read.adminNumber);
            Assert.Equal((byte)UnlockType.Manual, read.unlockType);
            Assert.Equal(255, read.ScheduleIndex);

            read.expirationDate = DateTime.MinValue;
            read.password = "";
            Assert.True(local.update(read));
            Assert.True(local.loadFileData(file));
            Assert.Equal(DateTime.MinValue, local.priDic[0].expirationDate);
            Assert.Equal("", local.priDic[0].password);
            File.Delete(file);
        }

        [Fact]
        public void RecordsCarryChecksumsAndDamagedFileIsRefused()
        {
            byte[] record = new PriInfo { name = "李四", cardNo = 1 }.toBytes();
            Assert.Equal(ValidByte.Pri, record[0]);
            Assert.Equal(CRC32.GetCRC32Str(record, 0, 60), BitConverter.ToUInt32(record, 60));
            record = new NewTimeGroup { time4End = 0x235959 }.toBytes();
            Assert.Equal(32, record.Length);
            Assert.Equal(CRC32.GetCRC32Str(record, 0, 28), BitConverter.ToUInt32(record, 28));

            string file = emptyAccessFile();
            Assert.True(LocalDataManagement.Instance.loadFileData(file));
            Assert.True(LocalDataManagement.Instance.update(new PriInfo { name = "王五", cardNo = 7 }));
            byte[] data = File.ReadAllBytes(file);
            data[112 + 3] ^= 0xFF;
            File.WriteAllBytes(file, data);
            Assert.False(LocalDataManagement.Instance.loadFileData(file));
            File.Delete(file);
        }
    }
}
