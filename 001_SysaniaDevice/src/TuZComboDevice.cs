/*
 * Drives the combo reader over a serial port with fixed 8-byte frames: 0xF5, a command byte, four
 * parameter bytes, an XOR checksum and a closing 0xF5. Each operation writes one frame with
 * sendData, then blocks in readData for a reply that checkACK validates and getResult turns into
 * empty text on success or an error name. Enrolment clears the user's slot, then sends three
 * capture commands separated by the configured interval. init only configures the port, so Open
 * must follow before any command.
 */
using System;
using System.IO.Ports;
using System.Threading;
using DalsaVo;

namespace Sysania.Device
{
    public class TuZComboDevice : FingerBase
    {
        private SerialPort serPort = new SerialPort();

        public override void Close()
        {
            serPort.Close();
        }

        public override bool Open()
        {
            // Open failures are swallowed; the return value and name report whether the port
            // actually opened.
            if (!serPort.IsOpen)
            {
                try
                {
                    serPort.Open();
                }
                catch
                {
                }

            }
            if (serPort.IsOpen)
                name = "TS1060";
            else
                this.name = "";
            return serPort.IsOpen;
        }

        public override void init(string Com)
        {

            // The port is closed first because SerialPort refuses a new PortName while it is open.
            // init leaves it closed, so Open must be called afterwards.
            if (serPort.IsOpen)
            {
                serPort.Close();
            }
            
            serPort.PortName = Com;
            serPort.BaudRate = 115200;
            serPort.DataBits = 8;
            serPort.StopBits = StopBits.One;
            serPort.Parity = Parity.None;
        }

        /// <summary>
        /// XORs bytes 1 through Length-3, skipping the leading 0xF5 and the checksum and trailer
        /// slots, so calling it before byte 6 is filled gives the same value. Example: the second
        /// capture frame has 0x02, 0, 0, 0, 0 in bytes 1 to 5, giving 0x02.
        /// </summary>
        private byte generateCheckSum(byte[] data)
        {
            int checkNumber = 0;
            for (int i = 1; i < data.Length - 2; i++)
            {
                checkNumber = checkNumber ^ data[i];
            }
            return (byte)checkNumber;
        }

        private byte[] getFirstTimeData(int userId)
        {
            byte[] data = new byte[8];
            data[0] = 0xF5;
            data[1] = 0x01;
            // Ids go out big-endian in two bytes, so only the low 16 bits are sent: 300 becomes
            // 0x01, 0x2C.
            data[2] = (byte)((userId >> 8) & 0xFF);//第一字节
            data[3] = (byte)(userId & 0xFF);//第二字节
            data[4] = 0x01;
            data[5] = 0x00;//分辨率
            data[6] = generateCheckSum(data);
            data[7] = 0xF5;
            return data;
        }

        private byte[] getSecondTimeData()
        {
            byte[] data = new byte[8];
            data[0] = 0xF5;
            data[1] = 0x02;
            data[6] = generateCheckSum(data);
            data[7] = 0xF5;
            return data;
        }

        private byte[] getThirdTimeData()
        {
            byte[] data = new byte[8];
            data[0] = 0xF5;
            data[1] = 0x03;
            data[6] = generateCheckSum(data);
            data[7] = 0xF5;
            return data;
        }

        /// <summary>
        /// Write errors are swallowed; with a closed port the following readData also fails and
        /// returns null.
        /// </summary>
        private void sendData(byte[] data)
        {
            try
            {
                serPort.Write(data, 0, data.Length);
            }
            catch
            {
            }
            
        }

        /// <summary>
        /// Blocks until enough bytes have arrived, bounded only by the port's ReadTimeout; the local time
        /// value is never read. Exceptions from the port return null.
        /// </summary>
        private byte[] readData(int lenght)
        {
            try
            {
                byte[] data = new byte[lenght];
                int offset = 0;
               
               DateTime time = DateTime.Now;
                do
                {
                  
                }
                while((offset += serPort.Read(data, offset, lenght - offset)) < lenght);
                
                
                return data;
            }
            catch
            {
                return null;
            }
        }

        private bool checkACK(byte[] data)
        {
            if (data[0] == 0xF5 
                && data[data.Length - 1] == 0xF5 
                && data[data.Length - 2] == generateCheckSum(data))
            {
                //验证成功
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null or malformed reply gives a validation message. A valid reply with a nonzero
        /// status byte 4 gives that code's TuzResult name; otherwise the result is empty text,
        /// which recordFinger treats as success.
        /// </summary>
        private string getResult(byte[] ackData)
        {
            if (ackData != null && checkACK(ackData))
            {
                byte resultCode = ackData[4];
                if (resultCode != 0)
                {
                    return EnumToString.GetName((TuzResult)resultCode);
                }
            }
            else
            {
                return "数据校验失败";
            }
            return string.Empty;
        }

        /// <summary>
        /// The 8-byte reply is read, which takes it out of the receive buffer before the first
        /// capture command, but its content is not checked.
        /// </summary>
        private void deleteUser(int userId)
        {
            byte[] data = new byte[8];
            data[0] = 0xF5;
            data[1] = 0x04;
            data[2] = (byte)((userId >> 8) & 0xFF);//前两位是ID
            data[3] = (byte)(userId & 0xFF);
            data[6] = generateCheckSum(data);
            data[7] = 0xF5;
            int checkNumber = generateCheckSum(data);
            sendData(data);
            byte[] ackData = readData(8);
        }

        public override int fingerDataType
        {
            get
            {
                return 1;
            }
        }

        public override string recordFinger(int userId)
        {

            //删除指纹
            deleteUser(userId);
           

            //注册指纹
            sound("finger1.wav");
            doCallback($"请输入指纹");
            byte[] command = getFirstTimeData(userId);
           
            sendData(command);
            byte[] ackData = readData(8);
            
            var result = getResult(ackData);
            if (string.IsNullOrWhiteSpace(result))
            {
                // Waits fingerInter seconds before asking for the next press; the INI default of 1
                // gives one second.
                Thread.Sleep(DeviceConfig.Instance.fingerInter * 1000);
                
                doCallback($"请再次输入指纹");
                sound("finger2.wav");
                command = getSecondTimeData();
                
                sendData(command);
                ackData = readData(8);
                result = getResult(ackData);
                if (string.IsNullOrWhiteSpace(result))
                {
                    Thread.Sleep(DeviceConfig.Instance.fingerInter * 1000);
                    doCallback($"请第三次输入指纹");
                    sound("finger3.wav");
                    command = getThirdTimeData();
                    
                    sendData(command);
                    ackData = readData(8);
                    result = getResult(ackData);
                }
            }

            // Empty text means all three captures were accepted; otherwise this is the first
            // failing step's text.
            return result;
        }

        public override int recognize()
        {
            byte[] command = new byte[8];
            command[0] = 0xF5;
            command[1] = 0x0C;
            command[2] = 0x00;
            command[3] = 0x00;
            command[4] = 0x00;
            command[5] = 0x00;
            command[6] = generateCheckSum(command);
            command[7] = 0xF5;
            int checkNumber = generateCheckSum(command);
            sendData(command);
            byte[] ackData = readData(8);
            if (ackData != null && checkACK(ackData))
            {
                // The matched id is in bytes 2 and 3 big-endian, so 0x01, 0x2C gives 300. A
                // missing or invalid reply also returns 0.
                return (ackData[2] << 8) + ackData[3];
            }
            return 0;
        }

        public override byte[] getFingerData(int userId)
        {
            byte[] command = new byte[8];
            command[0] = 0xF5;
            command[1] = 0x31;
            command[2] = (byte)((userId >> 8) & 0xFF);//前两位是ID
            command[3] = (byte)(userId & 0xFF);
            command[4] = 0x00;
            command[5] = 0x00;
            command[6] = generateCheckSum(command);
            command[7] = 0xF5;
            int checkNumber = generateCheckSum(command);
            sendData(command);
            byte[] ackData = readData(8);
            if (ackData != null && checkACK(ackData))
            {
                //校验成功
                byte resultCode = ackData[4];
                if (resultCode == 0)
                {
                    // Bytes 2 and 3 of the first reply give the payload length, and the data
                    // packet read next is that length plus 3 and must pass checkACK itself.
                    // Example: 0x01, 0xF2 gives 498, so 501 bytes are read.
                    int lenght = (ackData[2] << 8) + ackData[3];
                    ackData = readData( lenght+ 3);
                    if (ackData != null && checkACK(ackData))
                    {
                        // The data packet carries the user id in bytes 1 and 2; a mismatch returns
                        // null.
                        int actUserId = (ackData[1] << 8) + ackData[2];
                        if(actUserId == userId)
                        {
                            byte[] data = new byte[640];
                            //这个长度必须是640
                            Array.Copy(ackData, 4, data, 0, 494);
                            return data;
                        }
                    }
                }
            }
            return null;
        }
    }
}
