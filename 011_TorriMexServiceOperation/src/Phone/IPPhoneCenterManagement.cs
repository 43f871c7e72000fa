/*
 * Holds the intercom settings from the IpPhone section of an ini file and owns the one Haoyun
 * phone instance. init must run first, since it stores the file path that every setter writes back
 * to. It starts the phone only when enablePhone is 1. Changing serverIP or serverPort later only
 * saves the value and does not re-initialize the phone.
 */
using System.Data;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.SysaniaEvents;
using TorriMex.ServiceOperation.Phone.Haoyun;

namespace TorriMex.ServiceOperation.Phone
{
	/// <summary>
	/// 网络摄像中心
	/// </summary>
	public class IPPhoneCenterManagement
	{
		string _fileName;
		// 是否开启网络摄像中心
		bool enablePhone;
		// 服务器ip
		string _serverIP;
		// 服务器端口号
		int _serverPort;

		public static readonly IPPhoneCenterManagement Instance = new IPPhoneCenterManagement();
		IPPhoneCenterManagement()
		{
            PhoneCenter = new HaoyunPhone();
		}

		public IIpPhone PhoneCenter { get; private set; }

		public bool Enable
		{
			get
			{
				// True only when the setting is on and the phone's call center was added.
				return enablePhone && PhoneCenter.success;
			}
			set
			{
				// Routes through EnablePhone so the change is also written to the ini file.
				EnablePhone = value;
			}
		}

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="fileName">配置文件路径</param>
		public void init(string fileName)
		{
			_fileName = fileName;
			// Any stored value other than 1, including the default 0, leaves the phone disabled.
			enablePhone = IniFileHelper.GetInt("IpPhone", "enablePhone", 0, _fileName) == 1 ? true : false;
			_serverPort = IniFileHelper.GetInt("IpPhone", "serverPort", 32333, _fileName);
			_serverIP = IniFileHelper.GetString("IpPhone", "serverIP", "192.168.3.47", _fileName);

			if (enablePhone)
				PhoneCenter.init(_serverIP, _serverPort);
		}

		/// <summary>
		/// 获取或设置是否开启
		/// 无摄像头也要开启IP远程摄像头,则需坚持ip和端口是否正确
		/// </summary>
		public bool EnablePhone
		{
			get
			{
				return enablePhone;
			}
			set
			{
				enablePhone = value;
				IniFileHelper.WriteInt("IpPhone", "enablePhone", value ? 1 : 0, _fileName);
			}
		}

		/// <summary>
		/// 获取或设置ip地址
		/// </summary>
		public string serverIP
		{
			get
			{
				return _serverIP;
			}
			set
			{
				_serverIP = value;
				IniFileHelper.WriteString("IpPhone", "serverIP", value, _fileName);
			}
		}

		/// <summary>
		/// 获取或设置端口号
		/// </summary>
		public int serverPort
		{
			get
			{
				return _serverPort;
			}
			set
			{
				_serverPort = value;
				IniFileHelper.WriteInt("IpPhone", "serverPort", value, _fileName);
			}
		}
	}
}
