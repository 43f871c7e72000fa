/*
 * Keeps a process-wide set of camera, alarm and device-version settings backed by an INI file. A
 * caller runs init once with the file name; it loads each value into a private field, using the
 * fallback passed with each read, and remembers the file name. Each property getter returns the
 * cached field, and each setter updates the field and writes the same section and key back.
 * Through the one shared Instance, the cache and the file stay in step for every change made
 * through these properties.
 */
using DalsaVo;

namespace TorriMex.Basic
{
    /// <summary>
    /// 视频监控系统需要的配置
    /// </summary>
    public class AppConfig
    {
        /// <summary>
        /// The only instance, because the constructor is private, so every reader shares the values
        /// that init loaded.
        /// </summary>
        public static readonly AppConfig Instance = new AppConfig();
        /// <summary>
        /// 配置文件名称
        /// </summary>
        private string configFileName;

        /// <summary>
        /// These backing fields hold the values read by init. The properties return them without
        /// rereading the file, so changes made to the file by other programs after init are not
        /// seen here.
        /// </summary>
        private TTSType _ttsType;
        private bool _supportHY;
        private bool _debugModel;
        private bool _enableIpCamera = false;
        private string _userName;
        private string _password;
        private string _serverIP;
        private int _serverPort;
        private int _capturePictureInter;
        private int _capturePictureTimes;
        private bool _offLineAlarm;
        private bool _moniReset;

        //工控机监控工具接收和发送版本判断
        private string _gatewayVersion;
        private string _devVersion3;
        private string _devVersion2;

        /// <summary>
        /// The constructor reads nothing. Until init runs, the fields keep their declared values:
        /// false, null or zero.
        /// </summary>
        private AppConfig()
        {
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <param name="fileName">配置文件名</param>
        public void init(string fileName)
        {
            // The file name is stored first because the setters called further down (debugModel
            // and ttsType) write to it.
            configFileName = fileName;
            _password = IniFileHelper.GetString("ipcamera", "password", "1", configFileName);
            _userName = IniFileHelper.GetString("ipcamera", "userName", "1", configFileName);
            // Integer flags become booleans only when they equal 1, so 0, 2 or -1 all read as
            // false. The key is spelled EnalbeIpCamera here and in the setter, so both must change
            // together.
            _enableIpCamera = IniFileHelper.GetInt("ipcamera", "EnalbeIpCamera", 0, configFileName) == 1;
            _serverPort = IniFileHelper.GetInt("ipcamera", "serverPort", 1220, configFileName);
            _serverIP = IniFileHelper.GetString("ipcamera", "serverIP", "192.168.0.100", configFileName);
            // This is assigned through the property rather than the field, so the value just read
            // is written straight back to the same key.
            debugModel = IniFileHelper.GetInt("common", "debugModel", 0, configFileName) == 1;
            // The fallback passed for supportHY is 1, so it reads as true unless the file holds
            // some other number; the other flags use 0.
            _supportHY = IniFileHelper.GetInt("common", "supportHY", 1, configFileName) == 1;
            _capturePictureInter = IniFileHelper.GetInt("camera", "capturePictureInter", 1, configFileName);
            _capturePictureTimes = IniFileHelper.GetInt("camera", "capturePictureTimes", 0, configFileName);
            _offLineAlarm = IniFileHelper.GetInt("common", "offLineAlarm", 0, configFileName) == 1;
            _moniReset = IniFileHelper.GetInt("common", "moniReset", 0, configFileName) == 1;
            // The stored integer is cast to TTSType without a range check, so a number outside the
            // enum's declared members is kept as it is. The setter then writes that number back.
            ttsType = (TTSType)IniFileHelper.GetInt("common", "ttsType", 1, configFileName);
            _gatewayVersion = IniFileHelper.GetString("common", "GatewayVersion", "", configFileName);
            _devVersion3 = IniFileHelper.GetString("common", "DevVersion3", "", configFileName);
            _devVersion2 = IniFileHelper.GetString("common", "DevVersion2", "", configFileName);
        }

        /// <summary>
        /// 使用的语音助手类型
        /// </summary>
        public TTSType ttsType
        {
            get => _ttsType;
            set
            {
                // Unlike the other setters, this one writes the file before updating the field, so
                // if the write throws, the cached value stays as it was.
                IniFileHelper.WriteInt("common", "ttsType", (int)value, configFileName);
                _ttsType = value;
            }
        }

        /// <summary>
        /// 是否支持HY报警器
        /// </summary>
        public bool supportHY
        {
            get => _supportHY;
            set
            {
                _supportHY = value;
                IniFileHelper.WriteInt("common", "supportHY", value ? 1 : 0, configFileName);
            }
        }

        /// <summary>
        /// 是否使用debug模式
        /// </summary>
        public bool debugModel
        {
            get => _debugModel;
            set
            {
                _debugModel = value;
                IniFileHelper.WriteInt("common", "debugModel", value ? 1 : 0, configFileName);
            }
        }

        /// <summary>
        /// 是否启用高拍仪拍照
        /// </summary>
        public bool EnalbeIpCamera
        {
            get => _enableIpCamera;
            set
            {
                _enableIpCamera = value;
                IniFileHelper.WriteInt("ipcamera", "EnalbeIpCamera", value ? 1 : 0, configFileName);
            }
        }

        /// <summary>
        /// 高拍仪用户名
        /// </summary>
        public string userName
        {
            get => _userName;
            set
            {
                _userName = value;
                IniFileHelper.WriteString("ipcamera", "userName", value, configFileName);
            }
        }

        /// <summary>
        /// 高拍仪密码
        /// </summary>
        public string password
        {
            get => _password;
            set
            {
                _password = value;
                IniFileHelper.WriteString("ipcamera", "password", value, configFileName);
            }
        }

        /// <summary>
        /// 高拍仪IP
        /// </summary>
        public string serverIP
        {
            get => _serverIP;
            set
            {
                _serverIP = value;
                IniFileHelper.WriteString("ipcamera", "serverIP", value, configFileName);
            }
        }

        /// <summary>
        /// 高拍仪端口
        /// </summary>
        public int serverPort
        {
            get => _serverPort;
            set
            {
                _serverPort = value;
                IniFileHelper.WriteInt("ipcamera", "serverPort", value, configFileName);
            }
        }

        /// <summary>
        /// 抓拍间隔(单位秒)
        /// </summary>
        public int capturePictureInter
        {
            get => _capturePictureInter;
            set
            {
                _capturePictureInter = value;
                // No bound is enforced on the capture interval, so 0 or a negative number is
                // cached and written exactly as given.
                IniFileHelper.WriteInt("camera", "capturePictureInter", value, configFileName);
            }
        }

        /// <summary>
        /// 抓拍次数
        /// </summary>
        public int capturePictureTimes
        {
            get => _capturePictureTimes;
            set
            {
                _capturePictureTimes = value;
                IniFileHelper.WriteInt("camera", "capturePictureTimes", value, configFileName);
            }
        }

        /// <summary>
        /// 是否有离线报警
        /// </summary>
        public bool offLineAlarm
        {
            get => _offLineAlarm;
            set
            {
                _offLineAlarm = value;
                IniFileHelper.WriteInt("common", "offLineAlarm", value ? 1 : 0, configFileName);
            }
        }

        /// <summary>
        /// 是否模拟火灾报警
        /// </summary>
        public bool moniReset
        {
            get => _moniReset;
            set
            {
                _moniReset = value;
                IniFileHelper.WriteInt("common", "moniReset", value ? 1 : 0, configFileName);
            }
        }

        /// <summary>
        /// The three version properties do no format checks; whatever string is assigned goes
        /// straight to the common section.
        /// </summary>
        public string GatewayVersion
        {
            get => _gatewayVersion;
            set
            {
                _gatewayVersion = value;
                IniFileHelper.WriteString("common", "GatewayVersion", value, configFileName);
            }
        }

        public string DevVersion3
        {
            get => _devVersion3;
            set
            {
                _devVersion3 = value;
                IniFileHelper.WriteString("common", "DevVersion3", value, configFileName);
            }
        }

        public string DevVersion2
        {
            get => _devVersion2;
            set
            {
                _devVersion2 = value;
                IniFileHelper.WriteString("common", "DevVersion2", value, configFileName);
            }
        }
    }
}
