// Stands in for Zallaro.Serial.FingerModule (vendor driver of the Synochip fingerprint module):
// commands go out as Synochip packets (EF 01, address FFFFFFFF, packet id, length, content,
// 16-bit sum) on the configured port; each packet that comes back is reported through
// SyChipSerial.callBackOfRes under the command last sent.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Zallaro.Serial.FingerModule.Sy;

namespace Zallaro.Serial.FingerModule.Sy
{
    /// <summary>
    /// Instruction codes of the module.
    /// </summary>
    public enum SyOrderEnum : byte
    {
        GetImage = 0x01,
        GenChar = 0x02,
        Sear = 0x04,
        RegModle = 0x07,
        UpChar = 0x08,
        DownLoadChar = 0x09,
        DelChar = 0x0C,
        Empty = 0x0D,
        SetPara = 0x0E,
        Write = 0x18,
        Read = 0x19,
        Cancel = 0x30,
        AutoEnroll = 0x31,
        AutoSear = 0x32,
        AutoClosePower = 0x33,
        AutoSearWithEcho = 0x34,
        Echo = 0x53,
        LOSS = 0xFF,
    }

    /// <summary>
    /// Kind of reply packet: acknowledgement, data packet, last data packet.
    /// </summary>
    public enum SySignCode
    {
        ReplyStauts,
        Response1,
        Response2,
    }
}

namespace Zallaro.Serial.FingerModule
{
    public interface IAbstractFactory<TCommand, TSign>
    {
        bool status { get; }

        void send(TCommand command);

        void node();
    }

    public interface IFingerAbstractFactory<TSerial, TCommand, TSign> : IAbstractFactory<TCommand, TSign>
    {
        ISynoChipSerial<IAbstractFactory<TCommand, TSign>> getSynoChipSerial();
    }

    public interface ISynoChipSerial<TFactory>
    {
        TFactory syFactory { get; }

        void getEcho();

        void setSysPara(List<byte> data);

        void cancel();

        void autoLogin(ushort index, byte count, ushort ctl);

        void autoSearch(byte grades, ushort idNum, ushort ctl);

        void loadChar(byte buffer, ushort index);

        void upChar(byte buffer);

        void deletChar(ushort index, ushort count);

        void empty();
    }

    /// <summary>
    /// Owns the port: writes command packets and splits what arrives into reply packets.
    /// </summary>
    public class SyFactory<T> : IFingerAbstractFactory<T, KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>, IDisposable
    {
        private readonly List<byte> received = new List<byte>();
        private SyOrderEnum current = SyOrderEnum.LOSS;

        public SerialPort seriaPort { get; private set; }

        /// <summary>
        /// False once a packet of the current command failed its checksum.
        /// </summary>
        public bool status { get; private set; }

        public SyFactory()
        {
            seriaPort = new SerialPort(SerialPortConfig.instance.PortName, SerialPortConfig.instance.BaudRate);
            seriaPort.DataReceived += (s, e) => receive();
            try
            {
                seriaPort.Open();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Null when the port could not be opened.
        /// </summary>
        public ISynoChipSerial<IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>> getSynoChipSerial()
        {
            return seriaPort.IsOpen ? new SyChipSerial(this) : null;
        }

        public void send(KeyValuePair<SyOrderEnum, List<byte>> command)
        {
            List<byte> packet = new List<byte> { 0xEF, 0x01, 0xFF, 0xFF, 0xFF, 0xFF, 0x01 };
            int length = command.Value.Count + 3;
            packet.Add((byte)(length >> 8));
            packet.Add((byte)length);
            packet.Add((byte)command.Key);
            packet.AddRange(command.Value);
            int sum = 0;
            for (int i = 6; i < packet.Count; i++)
                sum += packet[i];
            packet.Add((byte)(sum >> 8));
            packet.Add((byte)sum);
            lock (received)
            {
                current = command.Key;
                status = true;
            }
            seriaPort.Write(packet.ToArray(), 0, packet.Count);
        }

        /// <summary>
        /// Replies are reported as they arrive, so nothing is held back for the caller to release.
        /// </summary>
        public void node()
        {
        }

        private void receive()
        {
            byte[] buffer = new byte[seriaPort.BytesToRead];
            int read = seriaPort.Read(buffer, 0, buffer.Length);
            lock (received)
            {
                for (int i = 0; i < read; i++)
                    received.Add(buffer[i]);
                while (received.Count >= 9)
                {
                    if (received[0] != 0xEF || received[1] != 0x01)
                    {
                        received.RemoveAt(0);
                        continue;
                    }
                    int total = 9 + (received[7] << 8) + received[8];
                    if (received.Count < total)
                        break;
                    int sum = 0;
                    for (int i = 6; i < total - 2; i++)
                        sum += received[i];
                    status &= (sum & 0xFFFF) == (received[total - 2] << 8) + received[total - 1];
                    SySignCode sign = received[6] == 0x07 ? SySignCode.ReplyStauts : received[6] == 0x08 ? SySignCode.Response2 : SySignCode.Response1;
                    List<byte> content = received.GetRange(9, total - 11);
                    received.RemoveRange(0, total);
                    SyChipSerial.report(current, new Dictionary<SySignCode, List<byte>> { { sign, content } });
                }
            }
        }

        public void Dispose()
        {
            seriaPort.Close();
        }
    }

    /// <summary>
    /// The module's commands, with their parameters in the order the module takes them.
    /// </summary>
    public class SyChipSerial : ISynoChipSerial<IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>>
    {
        public static event Action<SyOrderEnum, Dictionary<SySignCode, List<byte>>> callBackOfRes;

        public SyChipSerial(IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode> factory)
        {
            syFactory = factory;
        }

        public IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode> syFactory { get; private set; }

        internal static void report(SyOrderEnum command, Dictionary<SySignCode, List<byte>> reply)
        {
            callBackOfRes?.Invoke(command, reply);
        }

        public void getEcho()
        {
            send(SyOrderEnum.Echo);
        }

        public void setSysPara(List<byte> data)
        {
            send(SyOrderEnum.SetPara, data.ToArray());
        }

        public void cancel()
        {
            send(SyOrderEnum.Cancel);
        }

        public void autoLogin(ushort index, byte count, ushort ctl)
        {
            send(SyOrderEnum.AutoEnroll, (byte)(index >> 8), (byte)index, count, (byte)(ctl >> 8), (byte)ctl);
        }

        public void autoSearch(byte grades, ushort idNum, ushort ctl)
        {
            send(SyOrderEnum.AutoSear, grades, (byte)(idNum >> 8), (byte)idNum, (byte)(ctl >> 8), (byte)ctl);
        }

        public void loadChar(byte buffer, ushort index)
        {
            send(SyOrderEnum.RegModle, buffer, (byte)(index >> 8), (byte)index);
        }

        public void upChar(byte buffer)
        {
            send(SyOrderEnum.UpChar, buffer);
        }

        public void deletChar(ushort index, ushort count)
        {
            send(SyOrderEnum.DelChar, (byte)(index >> 8), (byte)index, (byte)(count >> 8), (byte)count);
        }

        public void empty()
        {
            send(SyOrderEnum.Empty);
        }

        private void send(SyOrderEnum command, params byte[] parameters)
        {
            syFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(command, new List<byte>(parameters)));
        }
    }
}
