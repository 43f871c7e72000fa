/*
 * Drives a Dahua camera through the NETClient SDK. The constructor initialises the SDK once per
 * process, init logs in, startRealPlay opens a live stream into a window handle, CapturePicture
 * saves a frame from that stream, and cleanup stops playback and logs out. Zero marks an absent
 * login or stream handle. Failures are logged and copied to Message together with the SDK's
 * last-operation info.
 */
using System;
using System.Text;
using DalsaVo;

namespace TorriMex.ServiceOperation.Camera
{
    public class DahuaCamera : CameraBase
    {
        /// <summary>
        /// Shared by every instance and set only when NETInit succeeds, so after a failure the next
        /// constructed camera tries again.
        /// </summary>
        private static bool m_bInitSDK = false;
        /// <summary>
        /// Static, so the delegate handed to the native SDK stays reachable after the constructor
        /// returns.
        /// </summary>
        private static fDisConnect disConnect;
        private int m_lRealHandle = 0;
        private int pLoginID = 0;

        public DahuaCamera(Device.Device dev) : base(dev)
        {
            if (!m_bInitSDK)
            {
                disConnect = new fDisConnect(DisConnectEvent);

                if (NETClient.NETInit(disConnect,IntPtr.Zero))
                {
                    m_bInitSDK = true;
                }
                else
                {
                    reportMsg("大华初始化失败");
                }    
            }
        }

        public override String LoginDefaultInfo => "默认密码：admin";
        public override CameraBrand Brand => CameraBrand.Dahua;


        private void DisConnectEvent(int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser)
        {
        }

        public override bool init()
        {
            bool bRet = false;

            // If the SDK is not initialised or a login already exists, no call is made and false
            // is returned.
            if (m_bInitSDK)
            {
                if (pLoginID == 0)
                {
                    NET_DEVICEINFO DeviceInfo = new NET_DEVICEINFO();
                    int error;
                    // A zero result means the login failed; DeviceInfo and error are not read
                    // afterwards.
                    pLoginID = NETClient.NETLogin(IP, (ushort)Port, Username, Password, out DeviceInfo, out error);

                    if (pLoginID == 0)
                    {
                        reportMsg("大华登录失败");
                    }
                    else
                        bRet = true;
                }
            }

            return bRet;
        }

        public override bool CapturePicture(string fileName)
        {
            // Capture needs an open live stream; without one it returns false and records no
            // message.
            if(m_lRealHandle != 0)
            {
                return NETClient.NETCapturePicture(m_lRealHandle, fileName);
            }

            return false;
        }

        private void reportMsg(string msg)
        {
            String err = msg + "：" + NETClient.LastOperationInfo.ToString();
            Logger.Error(err);
            Message = err;
        }

        public override bool startRealPlay( IntPtr handle)
        {
            bool bRet = false;

            if (m_lRealHandle == 0)
            {
                // Uses pLoginID as it stands, so init should have succeeded first.
                m_lRealHandle = NETClient.NETRealPlay(pLoginID, Tunnel, handle);

                if (m_lRealHandle != 0)
                {
                    bRet = true;
                }
                else
                {
                    reportMsg("大华实时播放失败");
                }   
            }
            else
                bRet = true; //正在播放

            return bRet;
        }

        public override void stopRealPlay()
        {
            if (m_lRealHandle != 0)
            {
                NETClient.NETStopRealPlay(m_lRealHandle);
                m_lRealHandle = 0;
            }
        }

        public override void cleanup()
        {
            // Playback is stopped first, so the stream handle is released before the login it was
            // opened on.
            stopRealPlay();

            // pLoginID is reset after logout, so init can log in again on this instance.
            if (pLoginID != 0)
            {
                NETClient.NETLogout(pLoginID);
                pLoginID = 0;
            }
        }

        public static void exitSdk()
        {
            // Releases the process-wide SDK; the next constructed camera initialises it again.
            if (m_bInitSDK)
            {
                NETClient.NETCleanup();
                m_bInitSDK = false;
            }
        }
    }
}
