/*
 * Plain property holders with no behavior of their own: CameraInfo carries a camera's identity,
 * status, related task ids, open state, a timestamp and the OpenCameraType it was opened with, and
 * CameraReport carries an ip, a port kept as a string, and an open flag.
 */
using System;
using TorriMex.Basic;
using DalsaVo;
using System.Drawing.Imaging;

namespace TorriMex.ServiceOperation.Camera
{
    //摄像机基本信息
    public class CameraInfo
    {
        #region 基本属性
        /// <summary>
        /// 摄像机编号
        /// </summary>
        public String id { get; set; }
        /// <summary>
        /// 摄像机名称
        /// </summary>
        public String name { get; set; }
        /// <summary>
        /// 摄像机状态
        /// </summary>
        public Int32 status { get; set; }

        public String monitor_tskId { get; set; }

        public String tk_tskId { get; set; }

        public bool isOpen { get; set; }

        public DateTime requestSimlateTime { get; set; }

        public OpenCameraType cameraType { get; set; }
        #endregion
    }
 
    public class CameraReport
    {
        public string ip { get; set; }

        public string port { get; set; }

        public bool open { get; set; }

    }
}
