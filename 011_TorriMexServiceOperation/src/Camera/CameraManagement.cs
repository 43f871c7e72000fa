/*
 * Looks up, builds and deletes camera records in the cameras table through SQLManagement, using
 * one shared instance. Most lookups query rows and pass each row to createCamera. createCamera
 * picks the Hikvision, Dahua or IP camera subclass from the brand column and loads the row through
 * fillData. The device the caller passes becomes each camera's owner, even when the query does not
 * filter by that device.
 */
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorriMex.ServiceOperation.Camera
{
    public class CameraManagement
    {
        /// <summary>
        /// The constructor is private, so every caller shares this object and its DeviceManagement.
        /// </summary>
        public static readonly CameraManagement Instance = new CameraManagement();

        DeviceManagement doDevice = new DeviceManagement();

        CameraManagement()
        {

        }

        /// <summary>
        /// Returns null for null and otherwise doubles each single quote, so it's becomes it''s and
        /// stays one SQL string literal. CameraBase uses this for its own writes too.
        /// </summary>
        internal static string escapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public CameraBase getCameraByDiAndDevTunnel(Device.Device dev, CameraTunnel devtunnel)
        {
            // Disable means no bound channel, so the method returns null without querying. Only
            // the first matching row is used.
            if (devtunnel == CameraTunnel.Disable)
            {
                return null;
            }
            System.Data.DataTable dt = SQLManagement.SendWithReceipt(string.Format(@"select * from cameras where di={0} and deviceTunnel={1}",dev.sid,(int)devtunnel));
            if (dt != null && dt.Rows.Count > 0)
            {
                return createCamera(dev, dt.Rows[0]);
            }
            return null;
        }

        public CameraBase getCameraByDiAndCameraunnel(Device.Device dev, int ip)
        {
            System.Data.DataTable dt = SQLManagement.SendWithReceipt(string.Format(@"select * from cameras where di={0} and ip='{1}'", dev.sid,ip));
            if (dt != null && dt.Rows.Count > 0)
            {
                return createCamera(dev, dt.Rows[0]);
            }
            return null;
        }
        /// <summary>
        /// Searches across all devices, not just dev, yet the camera it returns is still built with
        /// dev as its owner. checkSetting treats any non-null result as a conflict.
        /// </summary>
        public CameraBase getCameraByIPAndTunnel(Device.Device dev,string ip,int tunnel)
        {
            System.Data.DataTable dt = SQLManagement.SendWithReceipt(string.Format(@"select * from cameras where ip='{0}' and tunnel={1}", escapeSql(ip), tunnel));
            if (dt != null && dt.Rows.Count > 0)
            {
                return createCamera(dev, dt.Rows[0]);
            }
            return null;
        }
        /// <summary>
        /// The port and tunnel columns are compared with hostId and termId, and no device filter is
        /// applied.
        /// </summary>
        public CameraBase getCameraByHostAndTermId(Device.Device dev,int hostId,int termId)
        {
            System.Data.DataTable dt = SQLManagement.SendWithReceipt(string.Format(@"select * from cameras where  port='{0}' and tunnel='{1}'", hostId, termId));
            if (dt != null && dt.Rows.Count > 0)
            {
                return createCamera(dev, dt.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list, never null, when the device is null or no rows match.
        /// </summary>
        public List<CameraBase> getCameraListByDevice(Device.Device dev)
        {
            List<CameraBase> cb = new List<CameraBase>();
            if (dev != null)
            {
            System.Data.DataTable dt = SQLManagement.SendWithReceipt(string.Format(@"select * from cameras where di={0}", dev.sid));
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        CameraBase cc = createCamera(dev, row);
                        if(cc!= null)
                        {
                            cb.Add(cc);
                        }
                    }
                }
            }
            return cb;
        }

        /// <summary>
        /// Selects cameras by the access tunnel's device sid and uses its tunnelCameraId as the
        /// DeviceTunnel value. Each camera it returns is owned by tunnel.device.
        /// </summary>
        public List<CameraBase> getCameraListByTunnel(NewAccess.Model.AccessTunnel tunnel)
        {
            List<CameraBase> cb = new List<CameraBase>();
            if (tunnel != null)
            {
                System.Data.DataTable dt = SQLManagement.SendWithReceipt(string.Format(@"select * from cameras where di={0} and DeviceTunnel={1}", tunnel.device.sid,tunnel.tunnelCameraId));
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        CameraBase cc = createCamera(tunnel.device, row);
                        if (cc != null)
                        {
                            cb.Add(cc);
                        }
                    }
                }
            }
            return cb;
        }

        /// <summary>
        /// 根据IP获取IP摄像机
        /// </summary>
        public IPCamera getIpCameraByIP(string ip)
        {
            // Unlike createCamera, this always builds an IPCamera. It resolves the owning device
            // from the row's di through DeviceManagement.getDeviceByDi, so no device argument is
            // needed.
            System.Data.DataTable dt = SQLManagement.SendWithReceipt(string.Format(@"select * from cameras where ip='{0}' and brand=2", escapeSql(ip)));
            if(dt != null&&dt.Rows.Count>0)
            {
                IPCamera ipCam = new IPCamera(doDevice.getDeviceByDi(int.Parse(dt.Rows[0]["di"].ToString())));
                ipCam.fillData(dt.Rows[0]);
                return ipCam;
            }
            return null;
        }
        public CameraBase getCameraByCabinDevice(CabinDevice dev)
        {
            // A cabin camera is stored on its device's CabinTunnel channel.
            return getCameraByDiAndDevTunnel(dev, CameraTunnel.CabinTunnel);
        }

        /// <summary>
        /// Any brand other than Hikvision or Dahua, including unknown values, falls back to
        /// IPCamera. byte.Parse throws on a DBNull brand or a value outside 0 to 255, such as 300.
        /// </summary>
        private CameraBase createCamera(Device.Device dev,System.Data.DataRow row)
        {
            CameraBase camera = null;
            CameraBrand brand= (CameraBrand)byte.Parse(row["brand"].ToString());
            if (brand == CameraBrand.Hikvision)
            {
                camera = new HikCamera(dev);
            }
            else if (brand == CameraBrand.Dahua)
                camera = new DahuaCamera(dev);
            else
                camera = new IPCamera(dev);
            camera.fillData(row);
            return camera;
        }


        public bool deleteCabinCamera(Device.CabinDevice dev)
        {
            if (dev != null)
            {
                return SQLManagement.SendWithNoReceipt(string.Format(@"delete from cameras where di={0} and devicetunnel={1}",dev.sid,0));
            }
            return false;
        }

        /// <summary>
        /// Uses the same key as CameraBase.delete but takes a raw sid, so no device object is
        /// needed.
        /// </summary>
        public bool deleteCameraByDeviceAndDeviceTunnel(int sid, CameraTunnel tunnel)
        {
            return SQLManagement.SendWithNoReceipt(string.Format(@"delete from cameras where di={0} and devicetunnel={1}", sid, (int)tunnel));
        }
        /// <summary>
        /// Removes every row with this IP and tunnel, across all devices.
        /// </summary>
        public bool deleteCameraByIpAndTunnel(string ip,int tunnel)
        {
            return SQLManagement.SendWithNoReceipt(string.Format(@"delete from cameras where ip='{0}' and tunnel={1}", escapeSql(ip),tunnel));
        }
    }
}
