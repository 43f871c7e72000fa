/*
 * Plain holder for one ZhizFinger connection: the native handle, the values read from the device's
 * info page, and an open flag that status turns into display text.
 */
using System;

namespace Sysania.Device
{
    public class JsDevHANDLE
    {
        public IntPtr hHandle;
        public const Int32 nDevType = 2;
        public Int32 iDevId;
        public Int32 iBaud_x;
        public Int32 iPacketSize_x;
        public Int32 iSecureLev_x;
        public Int32 iMbMax;
        public bool bOpend
        {
            get;
            set;
        }
        public string sDevName
        {
            get;
            set;
        }
        public string sModel
        {
            get;
            set;
        }
        public string sVersion
        {
            get;
            set;
        }
        public string status
        {
            get
            {
                if (bOpend) return "已连接";
                else return "未连接";
            }
        }
        public readonly Int32 IMAGE_SIZE = 256 * 288;
        public readonly Int32 IMAGE_W = 256;
        public readonly Int32 IMAGE_H = 288;
        /// <summary>
        /// Passed as the address argument to the SynoAPIEx calls in ZhizFinger; the info-page read
        /// passes the same value as a literal.
        /// </summary>
        public UInt32 dwAddr = 0xFFFFFFFF;

        public JsDevHANDLE()
        {
            bOpend = false;
        }
    }
}
