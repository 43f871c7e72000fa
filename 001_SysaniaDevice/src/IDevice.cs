namespace Sysania.Device
{
    /// <summary>
    /// Shared open and close contract for devices.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Open
        /// </summary>
        /// <returns></returns>
        bool Open();

        /// <summary>
        /// Close
        /// </summary>
        void Close();
    }
}
