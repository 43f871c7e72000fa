/*
 * Drives a Hikvision camera through CHCNetSDK, following the same sequence as the Dahua camera.
 * The constructor initialises the SDK once per process, init logs in, startRealPlay opens a live
 * preview into a window handle, CapturePicture saves a frame from it, and cleanup stops the
 * preview and logs out. Login and preview handles use -1 for "none", and any negative SDK result
 * counts as a failure. Errors are logged and put in Message together with the code from
 * NET_DVR_GetLastError.
 */
using System;
using DalsaVo;

namespace TorriMex.ServiceOperation.Camera
{
    public class HikCamera : CameraBase
    {
        /// <summary>
        /// -1 means no preview; any non-negative value is a handle from NET_DVR_RealPlay_V40.
        /// </summary>
        private int m_lRealHandle = -1;
        private int m_lUserID = -1;
        /// <summary>
        /// Shared by all instances and set from the result of NET_DVR_Init, so if that fails, the
        /// next constructor tries again.
        /// </summary>
        private static bool m_bInitSDK = false;

        public HikCamera(Device.Device dev) : base(dev)
        {
            if(!m_bInitSDK)
            {
                if (!m_bInitSDK)
                {
                    m_bInitSDK = CHCNetSDK.NET_DVR_Init();
                }
            }
        }

        public override String LoginDefaultInfo => "密码默认为：12345";
        public override CameraBrand Brand => CameraBrand.Hikvision;

        private void recordError(string msg)
        { 
            // Read before any other SDK call, so the code belongs to the operation that just
            // failed.
            uint err = CHCNetSDK.NET_DVR_GetLastError();

            Logger.Error(msg + ",代码：" + err);
            Message = msg + ",代码：" + err;
        }

        public override bool init()
        {
            bool result = true;
            // An existing login counts as success, so repeated calls return true without logging
            // in again. False comes only from an uninitialised SDK or a failed login.
            if (m_bInitSDK)
            {
                if (m_lUserID < 0)
                {
                    //登录设备 Login the device
                    CHCNetSDK.NET_DVR_DEVICEINFO_V30 DeviceInfo = new CHCNetSDK.NET_DVR_DEVICEINFO_V30();
                    m_lUserID = CHCNetSDK.NET_DVR_Login_V30(IP, Port, Username, Password, ref DeviceInfo);

                    if (m_lUserID < 0)
                    {
                        recordError("海康登录失败");
                        result = false;
                    }
                }
            }
            else
            {
                result = false;
                recordError("海康初始化失败");
            }

            return result;
        }

        public override bool startRealPlay(IntPtr handle)
        {
            bool result = false;
            // If a preview is already open, it is kept and true is returned.
            if (m_lRealHandle < 0)
            {
                CHCNetSDK.NET_DVR_PREVIEWINFO lpPreviewInfo = new CHCNetSDK.NET_DVR_PREVIEWINFO();

                lpPreviewInfo.hPlayWnd = handle;                  //预览窗口 live view window
                lpPreviewInfo.lChannel = Tunnel;                  //预览的设备通道 the device channel number
                lpPreviewInfo.dwStreamType = 0;                   //码流类型：0-主码流，1-子码流，2-码流3，3-码流4，以此类推
                lpPreviewInfo.dwLinkMode = 1;                     //连接方式：0- TCP方式，1- UDP方式，2- 多播方式，3- RTP方式，4-RTP/RTSP，5-RSTP/HTTP 
                lpPreviewInfo.bBlocked = true;                    //0- 非阻塞取流，1- 阻塞取流
                lpPreviewInfo.dwDisplayBufNum = 15;               //播放库显示缓冲区最大帧数
                // No data callback is passed, so frames go only to the window given in hPlayWnd.
                m_lRealHandle = CHCNetSDK.NET_DVR_RealPlay_V40(m_lUserID, ref lpPreviewInfo, null, IntPtr.Zero);
                if (m_lRealHandle < 0)
                {
                    recordError("实时播放失败");
                }
                else
                {
                    result = true;
                }
            }
            else
                result = true;

            return result;

        }

        public override bool CapturePicture(string fileName)
        {
            if (m_lRealHandle >= 0)
            {
                // A failed capture records an error message, while the no-preview case below
                // returns false silently.
                if (!CHCNetSDK.NET_DVR_CapturePicture(m_lRealHandle, fileName))
                {
                    recordError("截图失败");
                    return false;                  
                }

                return true;
            }

            return false;
        }

        public override void stopRealPlay()
        {
            if (m_lRealHandle >= 0)
            {
                CHCNetSDK.NET_DVR_StopRealPlay(m_lRealHandle);
                m_lRealHandle = -1;
            }
        }

        public override void cleanup()
        {
            // The preview is stopped first, so its handle is released before the login it belongs
            // to.
            this.stopRealPlay();

            if (m_lUserID >= 0)
            {
                CHCNetSDK.NET_DVR_Logout(m_lUserID);
                m_lUserID = -1;
            }
        }

        public static void exitSdk()
        {
            if (m_bInitSDK)
            {
                // The flag becomes false only if NET_DVR_Cleanup reports success. Otherwise it
                // stays true, and a later call tries the cleanup again.
                m_bInitSDK = !CHCNetSDK.NET_DVR_Cleanup();
            }
        }
    }
}
