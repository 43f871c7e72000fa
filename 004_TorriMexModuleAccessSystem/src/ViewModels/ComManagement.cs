/*
 * Wraps one shared serial port, reached through the static Instance, whose line settings are fixed
 * in the private constructor. SendReuqest clears _signal, writes the whole buffer and waits up to
 * one second for that event. Exceptions are logged rather than thrown.
 */
using DalsaVo;
using System;
using System.IO.Ports;
using System.Threading;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    public class ComManagement
    {

        SerialPort serPort = new SerialPort();
        ManualResetEvent _signal = new ManualResetEvent(false);
        /// <summary>
        /// Private, so Instance is the only object; the port name is not set here but assigned when
        /// open runs.
        /// </summary>
        private ComManagement()
        {

           
            serPort.BaudRate = 57600;
            serPort.DataBits = 8;
            serPort.StopBits = StopBits.One;
            serPort.Parity = Parity.Even;
            serPort.DataReceived += new SerialDataReceivedEventHandler(serPort_DataReceived);

        }
        public static readonly ComManagement Instance = new ComManagement();

        public bool IsOpen
        {
            get { return serPort.IsOpen; }
        }

        private void open(string port)
        {
            try
            {
                serPort.PortName = port;

                if (!IsOpen)
                    serPort.Open();
            }
            catch (Exception ex)
            {
                Logger.Exception("打开串口失败", ex);
            }
        }

        private void serPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                SerialPort port = (SerialPort)sender;


                if (port != null)
                {
                    int cnt = port.BytesToRead;
                }
            }
            catch (Exception)
            {
            }



        }


        public byte[] SendReuqest(byte[] sendData)
        {
            // A null or empty buffer skips both the write and the wait.
            if (sendData != null && sendData.Length > 0)
            {
                try
                {
                    _signal.Reset();
                    serPort.Write(sendData, 0, sendData.Length);
                    // The second argument makes WaitOne exit the synchronization context before
                    // waiting, as WaitOne defines it.
                    if (_signal.WaitOne(1000, true))
                    {
                    }



                }

                catch (Exception ex)
                {
                    Logger.Exception("发送数据失败", ex);
                }
            }
            return null;

        }



        public void Close()
        {
            if (serPort != null)
                serPort.Close();


        }
    }
}
