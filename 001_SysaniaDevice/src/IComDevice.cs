/*
 * Extends IDevice with setting up a serial port's line parameters.
 */
using System.IO.Ports;

namespace Sysania.Device
{
    public interface IComDevice : IDevice
    {
        void Init(string COM, int BaudRate, int DataBits, StopBits StopBits, Parity Parity);
    }
}
