// Stands in for Zallaro.Serial (vendor driver of the Synochip fingerprint module): the module's
// serial settings, read from the [SyChip] section of the program's config.ini.
using DalsaVo;

namespace Zallaro.Serial
{
    public class SerialPortConfig
    {
        public static readonly SerialPortConfig instance = new SerialPortConfig();

        /// <summary>
        /// True when a port is set for the module, i.e. the reader is a Synochip module.
        /// </summary>
        public bool result { get; private set; }

        public string PortName { get; private set; }

        public int BaudRate { get; private set; }

        public int DataPackageLength { get; private set; }

        public int SafetyLevel { get; private set; }

        public void init(string iniFile)
        {
            PortName = IniFileHelper.GetString("SyChip", "PortName", "", iniFile);
            BaudRate = IniFileHelper.GetInt("SyChip", "BaudRate", 57600, iniFile);
            DataPackageLength = IniFileHelper.GetInt("SyChip", "DataPackageLength", 128, iniFile);
            SafetyLevel = IniFileHelper.GetInt("SyChip", "SafetyLevel", 3, iniFile);
            result = PortName.Length > 0;
        }
    }
}
