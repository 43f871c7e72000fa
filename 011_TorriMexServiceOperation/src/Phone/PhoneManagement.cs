/*
 * Looks up and deletes rows of the IPPhone table. Each lookup builds its SQL with string.Format,
 * doubles single quotes in string arguments, and returns null when no row matches. createCamera
 * turns the first matching row into an IPPhone bound to a device. That device is either the one
 * passed in or one resolved from the row's di through DeviceManagement.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Camera;
using DalsaVo;

namespace TorriMex.ServiceOperation.Phone
{
	public class PhoneManagement
	{
		/// <summary>
		/// Used to load the owning device when a lookup is not given one.
		/// </summary>
		DeviceManagement doDevice = new DeviceManagement();
		public static readonly PhoneManagement Instance = new PhoneManagement();
		private PhoneManagement()
		{

		}

		/// <summary>
		/// 通过设备和设备通道类型获取通话信息
		/// </summary>
		/// <param name="dev"></param>
		/// <param name="devtunnel"></param>
		/// <returns></returns>
		public IPPhone getCameraByDiAndDevTunnel(Device.Device dev, CameraTunnel devtunnel)
		{
            // Disable returns null at once, with no query.
            if (devtunnel == CameraTunnel.Disable) return null;


            var data = SQLManagement.SendWithReceipt(string.Format("select * from ipphone where di={0} and deviceTunnel={1}", dev.sid, (int)devtunnel));
			if (data != null && data.Rows.Count > 0)
			{
				// When several rows match, only the first is used.
				return createCamera(dev, data.Rows[0]);
			}
			return null;
		}

		/// <summary>
		/// 根据设备编号 通道编号 获取摄像头信息
		/// </summary>
		/// <param name="dev"></param>
		/// <param name="cameraTunnel"></param>
		/// <returns></returns>
		public IPPhone getCameraByDiAndCameraunnel(TorriMex.ServiceOperation.Device.Device dev, int cameraTunnel)
		{
			// The int channel is compared with the tunnel column.
			var data = SQLManagement.SendWithReceipt(string.Format("select * from IPPhone where di={0} and tunnel={1}", dev.sid, cameraTunnel));
			if (data != null && data.Rows.Count > 0)
			{
				return createCamera(dev, data.Rows[0]);
			}
			return null;
		}

		// 根据IP和Tunnel获取摄像头(Tunnel 0-7, 对应设备上的8个IP通道)
		public IPPhone getCameraByIPAndTunnel(TorriMex.ServiceOperation.Device.Device dev, string ip, int tunnel)
		{
			// The row is chosen by IP and Tunnel alone; dev is attached to the result as given.
			var data = SQLManagement.SendWithReceipt(string.Format("select * from IPPhone where ip='{0}' and tunnel={1}", ip?.Replace("'", "''"), tunnel));
			if (data != null && data.Rows.Count > 0)
			{
				return createCamera(dev, data.Rows[0]);
			}
			return null;
		}

		/// <summary>
		/// 根据IP地址与Tunnel获取指定设备的对接摄像头
		/// </summary>
		/// <param name="ip"></param>
		/// <param name="tunnel"></param>
		public IPPhone getCameraByIPAndTunnel(string ip, int tunnel)
		{
			var data = SQLManagement.SendWithReceipt(string.Format("select * from IPPhone where ip='{0}' and tunnel={1}", ip?.Replace("'", "''"), tunnel));
			if (data != null && data.Rows.Count > 0)
			{
				// The owning device is taken from the row's di, so callers need only the IP and
				// panel.
				int di = int.Parse(data.Rows[0]["di"].ToString());
				return createCamera(doDevice.getDeviceByDi(di), data.Rows[0]);
			}
			return null;
		}

		/// <summary>
		///通过 host 和term获取摄像头
		/// </summary>
		/// <param name="dev"></param>
		/// <param name="hostId"></param>
		/// <param name="termId"></param>
		/// <returns></returns>
		public IPPhone getCameraByHostAndTermId(Device.Device dev, int hostId, int termId)
		{
			// hostId is compared with the port column and termId with the tunnel column.
			var data = SQLManagement.SendWithReceipt(string.Format("select * from IPPhone where  port='{0}' and tunnel='{1}'", hostId, termId));
			if (data != null && data.Rows.Count > 0)
			{
				return createCamera(dev, data.Rows[0]);
			}
			return null;
		}

		/// <summary>
		/// 依据设备获取它的摄像头
		/// </summary>
		/// <param name="dev"></param>
		/// <returns></returns>
		public List<IPPhone> getCameraListByDevice(Device.Device dev)
		{
			// Never returns null: a null device or no matching rows gives an empty list.
			List<IPPhone> cameraList = new List<IPPhone>();
			if (dev != null)
			{
				var data = SQLManagement.SendWithReceipt(string.Format("select * from IPPhone where di={0}", dev.sid));
				if (data != null && data.Rows.Count > 0)
				{
					foreach (DataRow row in data.Rows)
					{
						IPPhone camera = createCamera(dev, row);
						if (camera != null)
						{
							cameraList.Add(camera);
						}
					}
				}
			}
			return cameraList;
		}


		public IPPhone getIpCameraByIP(string ip)
		{
			// Only rows whose brand column is 2 match. The phone is built the same way
			// createCamera builds it, with its device loaded from di.
			var data = SQLManagement.SendWithReceipt(string.Format("select * from IPPhone where ip='{0}' and brand=2", ip?.Replace("'", "''")));
			if (data != null && data.Rows.Count > 0)
			{
				var camera = new IPPhone(doDevice.getDeviceByDi(int.Parse(data.Rows[0]["di"].ToString())));

				camera.fillData(data.Rows[0]);
				return camera;
			}
			return null;
		}

		public IPPhone getCameraByCabinDevice(Device.CabinDevice dev)
		{
			// Cabin devices keep their phone under the CabinTunnel device tunnel.
			return getCameraByDiAndDevTunnel(dev, CameraTunnel.CabinTunnel);
		}

		private IPPhone createCamera(TorriMex.ServiceOperation.Device.Device dev, DataRow row)
		{
			IPPhone camera = new IPPhone(dev);
			camera.fillData(row);
			return camera;
		}

		/// <summary>
		/// 删除柜员机监控
		/// </summary>
		/// <param name="dev"></param>
		/// <returns></returns>
		public bool deleteCabinCamera(TorriMex.ServiceOperation.Device.CabinDevice dev)
		{
			if (dev != null)
			{
				// A null device returns false without touching the database.
				return SQLManagement.SendWithNoReceipt(string.Format("delete from IPPhone where di={0} and devicetunnel={1}", dev.sid, 0));
			}
			return false;
		}

		/// <summary>
		/// 删除摄像头
		/// </summary>
		/// <param name="sid"></param>
		/// <param name="tunnel"></param>
		/// <returns></returns>
		public bool deleteCameraByDeviceAndDeviceTunnel(int sid, CameraTunnel tunnel)
		{
			// Removes every phone row for that device and device tunnel.
			return SQLManagement.SendWithNoReceipt(string.Format("delete from IPPhone where di={0} and devicetunnel={1}", sid, (int)tunnel));
		}

		// 删除摄像头
		public bool deleteCameraByIpAndTunnel(string ip, int tunnel)
		{
			// Removes by IP and Tunnel regardless of device.
			return SQLManagement.SendWithNoReceipt(string.Format("delete from IPPhone where ip='{0}' and tunnel={1}", ip?.Replace("'", "''"), tunnel));
		}
	}
}
