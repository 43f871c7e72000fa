/*
 * Represents one intercom panel bound to a controller device. It validates input, maps a database
 * row, and reads and writes the ipphone table, where rows are keyed by device id (di) and device
 * tunnel. The state property is shared with the call handling; it raises stateChanged only when
 * the value actually changes.
 */
using System;
using System.Data;
using DalsaVo;
using DalsaVo.Text;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.ServiceOperation.Phone
{
	public class IPPhone
	{
		public TorriMex.ServiceOperation.Device.Device currentDev;
        public IPPhone(Device.Device dev)
        {
            currentDev = dev;
        }
		/// <summary>
		/// 用户名
		/// </summary>
		public string Username { get; set; }

		/// <summary>
		/// 密码
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// IP地址
		/// </summary>
		public string IP { get; set; }

		/// <summary>
		/// 指定设备的通道
		/// Tunnel 0-7, 对应设备上的8个IP通道
		/// </summary>
		public int Tunnel { get; set; }

		/// <summary>
		/// 端口号
		/// </summary>
		public int Port { get; set; }

		/// <summary>
		/// 设备通道类型
		/// </summary>
		public CameraTunnel DeviceTunnel { get; set; }
		public string tunnelName { get { return DeviceTunnel.GetName(); } }

		/// <summary>
		/// 备注
		/// </summary>
		public string Remark { get; set; }
		/// <summary>
		/// 网络摄像头类型
		/// </summary>
        public PhoneType brand { get; set; }
		public string BrandName { get { return brand.GetName(); } }

		/// <summary>
		/// 检查数据并且返回错误
		/// </summary>
		/// <returns></returns>
		public virtual string hasError()
		{
			// Checks run in order and the first failure is returned; an empty string means the
			// data passed.
			if (string.IsNullOrWhiteSpace(IP))
			{
				return "IP为空";
			}
			else if (!RegexPlus.checkIP(IP))
			{
				return "无效的IP";
			}
			else if (!string.IsNullOrWhiteSpace(Remark) && Remark.Length > 100)
			{
				// Over-long remarks are rejected before the character check runs.
				return "备注长度过长";
			}
			else if (!string.IsNullOrWhiteSpace(Remark) && !RegexPlus.checkRegularLetters(Remark))
			{
				return CommonHandler.RegularLettersError;
			}
			return string.Empty;
		}

		/// <summary>
		/// 添加前的检查
		/// </summary>
		/// <returns></returns>
		public virtual string checkSetting(TorriMex.ServiceOperation.Device.Device device)
		{
			// A panel is refused when the controller's device tunnel already has a phone, or when
			// its IP and Tunnel are already registered.
			if (PhoneManagement.Instance.getCameraByDiAndDevTunnel(currentDev, DeviceTunnel) != null)
			{
				return "该控制器通道已经使用";
			}

			// The lookup filters only by IP and Tunnel, so a panel used under any device counts as
			// taken.
			if (PhoneManagement.Instance.getCameraByIPAndTunnel(currentDev, this.IP, this.Tunnel) != null)
			{
				return "该面板已经使用";
			}

			return string.Empty;
		}

		/// <summary>
		/// 从Db中填充数据
		/// </summary>
		/// <param name="row"></param>
		public virtual void fillData(DataRow row)
		{
			// A null row leaves every property unchanged.
			if (row == null)
				return;
			Username = row["unm"].ToString();
			Password = row["psw"].ToString();
			IP = row["ip"].ToString();
			Remark = row["remark"].ToString();
			// int.Parse throws a FormatException when a numeric column is empty or not a number.
			Port = int.Parse(row["port"].ToString());
			brand = (PhoneType)int.Parse(row["BRAND"].ToString());
			DeviceTunnel = (CameraTunnel)int.Parse(row["deviceTunnel"].ToString());
			Tunnel = int.Parse(row["tunnel"].ToString());
		}

		/// <summary>
		/// 更新数据库
		/// </summary>
		/// <returns></returns>
		public virtual bool update()
		{
			// Only the user name and password are written, for the row matching this device and
			// device tunnel. Single quotes are doubled so they stay inside the SQL string
			// literals.
			return SQLManagement.SendWithNoReceipt(string.Format("update  ipphone set UNM='{2}',psw='{3}' where di={0} and devicetunnel={1}", currentDev.sid, (int)DeviceTunnel, Username?.Replace("'", "''"), Password?.Replace("'", "''")));
		}

		/// <summary>
		/// 插入数据库
		/// </summary>
		/// <param name="di"></param>
		/// <returns></returns>
		public virtual bool insert(int di)
		{
			// The device id comes from the argument, not from currentDev. Text values have their
			// single quotes doubled.
			return SQLManagement.SendWithNoReceipt(string.Format("INSERT INTO ipphone (IP, BRAND, UNM, PSW, TUNNEL, PORT, REMARK,di,deviceTunnel)VALUES ('{0}', {1}, '{2}', '{3}', {4}, {5}, '{6}',{7},{8})", IP?.Replace("'", "''"), (byte)brand, Username?.Replace("'", "''"), Password?.Replace("'", "''"), Tunnel, Port, Remark?.Replace("'", "''"), di, (int)DeviceTunnel));
		}

		/// <summary>
		/// 从Db中删除
		/// </summary>
		/// <returns></returns>
		public virtual bool delete()
		{
			return SQLManagement.SendWithNoReceipt(string.Format("delete from ipphone where di={0} and devicetunnel={1}", currentDev.sid, (int)DeviceTunnel));
		}
        
		//实时状态
		PhoneState _state;
        public PhoneState state
        {
            get => _state;
            set
            {
                // Assigning the same state twice fires stateChanged once; the handler runs
                // synchronously on the setting thread.
                if (_state != value)
                {
                    _state = value;
                    stateChanged?.Invoke(value);
                }
            }
        }

        public Action<PhoneState> stateChanged { get; set; }
	}
}
