/*
 * Adapts the Synochip module wrapper SyChipDev to FingerBase by blocking on each of its
 * asynchronous calls with Result, so every method here waits for the module's answer on the
 * calling thread. init takes a configuration file path instead of a port name, closes the wrapper
 * if it is open and reinitialises it. Open does not connect; it only reports whether the wrapper
 * is already open.
 */
namespace Sysania.Device
{
    using Sysania.Device.sychip;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SyChipDevice : FingerBase
    {
        SyChipDev syChipDev;

        public SyChipDevice(string configFile = null)
        {
            syChipDev = new SyChipDev(configFile);
        }

        public override void Close()
        {
            if (syChipDev.isOpen())
            {
                syChipDev.close();
            }
        }

        public override byte[] getFingerData(int userId)
        {
            Console.WriteLine("获取指纹数据被调用");
            // The id is cast to ushort, so only its low 16 bits reach the module: 65537 becomes 1.
            // A null reply yields an empty array, not null.
            var bytes = syChipDev.upLoadFingerData((ushort)userId).Result;
            if (bytes == null)
            {
                bytes = new List<byte>();
            }
            return bytes.ToArray();
        }

        public override void init(string configFile)
        {
            Console.WriteLine("调用了init 方法");
            if (syChipDev.isOpen())
            {
                syChipDev.close();
            }
            syChipDev.init(configFile);
        }

        public override bool Open()
        {
            Console.WriteLine(string.Format("设备打开状态：{0}", syChipDev.isOpen()));
            return syChipDev.isOpen();
        }

        public override int recognize()
        {
            Console.WriteLine("检索指纹被调用");
            var result =  syChipDev.autoSearchUser().Result;
            Console.WriteLine(string.Format("检索到指纹序号：{0}", result));
            return result;
        }

        public override string recordFinger(int userId)
        {
            Console.WriteLine(string.Format("注册指纹被调用：{0}",userId));
            var bytes = syChipDev.registerFingerprint((ushort)userId, 3, 18).Result;
            if (bytes != null && bytes.Count>0)
            {
                // addFingerAction must be assigned before recording, since it is called without a
                // null check. Empty text returned means success.
                if (!addFingerAction(userId, bytes.ToArray()))
                {
                    return "保存失败！";
                }
                else
                {
                    return string.Empty;
                }
            }
            return "注册失败！";
        }

        public override bool dltFingerByUserId(int userId)
        {
            Console.WriteLine("删除指纹被调用");
            // The same 16-bit cast as in getFingerData applies here.
            return syChipDev.dltUserFingerByUserId((ushort)userId, 1).Result;
        }

        public override bool clearFingerData()
        {
            Console.WriteLine("删除指纹被调用");
            return syChipDev.clearFingerData().Result;
        }
    }

}
