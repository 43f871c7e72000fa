/*
 * Drives a reader through native SynoAPIEx.dll calls and keeps the connection in a JsDevHANDLE.
 * init records the port name, closes any open connection and starts a fresh handle object; Open
 * then connects and reads the info page. _devInfo is null until init, so every other method needs
 * init first. Enrolment captures two images into buffers 1 and 2, merges them and stores the
 * template at the page given by the user id, and getFingerData reads that page back. The code
 * treats a native return of 0 as success.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using DalsaVo;


namespace Sysania.Device
{
    public class ZhizFinger : FingerBase ,IDevice
    {
        private JsDevHANDLE _devInfo;
        /// <summary>
        /// Kept as a port name such as COM3; checkBaut parses the digits after the first three
        /// characters.
        /// </summary>
        private string com = "COM1";

        public ZhizFinger()
        {
        }

        public override void Close()
        {
            // Clearing bOpend lets a later Open reconnect.
            if (_devInfo != null && _devInfo.bOpend)
            {
                PSCloseDeviceEx(_devInfo.hHandle);
                _devInfo.bOpend = false;
            }
        }

        public override void init(string Com)
        {
            com = Com;
            Close();
            _devInfo = new JsDevHANDLE();
        
        }

        public override byte[] getFingerData(int userId)
        {
            int result = 0; 
            // 1025 bytes leaves room for the 640-byte copy below.
            byte[] fingerDataTemp = new byte[1025]; //声明变量用于存储指纹特征数据
            int fingerDataLen = 0;  //声明变量用于存储指纹数据长度
            result = PSLoadChar(_devInfo.hHandle, _devInfo.dwAddr, 1, userId);//从Flash内读取存储的指纹到BUFFER1
            if (result == 0)
                result = PSUpChar(_devInfo.hHandle, _devInfo.dwAddr, 1, fingerDataTemp, ref fingerDataLen);	//上传指纹特征数据
            if (result == 0)
            {
                // A 566-byte template is widened to 640 bytes, which also copies the next 74 bytes
                // of the buffer; other lengths are copied as reported.
                if (fingerDataLen == 566)
                {
                    fingerDataLen = 640;
                }
                byte[] fingerData = new byte[fingerDataLen];
                Array.Copy(fingerDataTemp, 0, fingerData, 0, fingerDataLen);
                return fingerData;
            }
            else
            {
                // Any nonzero status from loading or uploading gives null.
                return null;
            }
   
        }

        public override int recognize()
        {
            // This reader does no matching here; it always reports 0.
            return 0;
        }

        public override string recordFinger(int userId)
        {
            int iStep = 1;
            while (iStep <= 2)
            {
                DalsaVo.SoundPlayer.playFile(string.Format("finger{0}.wav", iStep),true);
                int iRetValue = 0;
                doCallback(string.Format("{0}.请将手指平放在传感器上...", iStep));
                iRetValue = PSGetImage(_devInfo.hHandle, _devInfo.dwAddr);
                // Blocks with no limit, polling until an image is taken.
                while (iRetValue != 0)
                {
                    iRetValue = PSGetImage(_devInfo.hHandle, _devInfo.dwAddr);
                }
                if (iRetValue == 0)
                {
                    // Step 1 fills buffer 1, waits fingerInter seconds and goes straight to step
                    // 2. Step 2 fills buffer 2 and falls through to merging.
                    iRetValue = PSGenChar(_devInfo.hHandle, _devInfo.dwAddr, iStep);
                    if (iStep < 2)
                    {
                        Thread.Sleep(DeviceConfig.Instance.fingerInter * 1000);
                        iStep++;
                        continue;
                    }
                    else
                        iStep++;

                }
                if (iRetValue == 0)
                    iRetValue = PSRegModule(_devInfo.hHandle, _devInfo.dwAddr);
                if (iRetValue == 0)
                    iRetValue = PSStoreChar(_devInfo.hHandle, _devInfo.dwAddr, 1, userId);//储存指纹到Flash数据库中
                if(iRetValue != 0)
                {
                    return "数据采集失败。";
                }
            }
            return string.Empty;
        }

        private bool checkBaut(ref IntPtr handle, int baut)
        {
            //选择此代码则需提供设备COM口及波特率
            int ret = PSOpenDeviceEx(ref handle, 1, int.Parse(com.Substring(3)), baut, 2);
            if (ret == 0)
                return true;
            return false;
        }
        /// <summary>
        /// 打开点容612指纹仪
        /// </summary>
        /// <returns></returns>
        public bool openDianRong()
        {
            int iRetValue = -1;
            byte[] pageData = new byte[512];
            IntPtr tempHandle = new IntPtr();
            _devInfo.sDevName = "";
            _devInfo.sModel = "";
            _devInfo.sVersion = "";
            // Only baud factor 6 is tried. On failure the identity strings stay empty and false is
            // returned.
            if (checkBaut(ref tempHandle, 6))
            {
                iRetValue = 0;
            }
            if (iRetValue == 0)
            {
                // Reads the 512-byte info page, whose fields are big-endian byte pairs and 8-byte
                // text slots.
                iRetValue = PSReadInfPage(tempHandle, 0xFFFFFFFF, pageData);
                if (iRetValue == 0)
                {
                    _devInfo.bOpend = true;

                    //获取相关参数
                    _devInfo.iMbMax = (pageData[4] << 8) + pageData[5];//指纹模版容量  
                    // Bytes 6 and 7 minus 1, so a stored 1 gives 0.
                    _devInfo.iSecureLev_x = (pageData[6] << 8) + pageData[7] - 1;//安全等级

                    // Baud is 9600 times bytes 14 and 15, so 6 gives 57600.
                    _devInfo.iBaud_x = 9600 * ((pageData[14] << 8) + pageData[15]);
                    // Packet size is 2 to the power of bytes 12 and 13 plus 5, so 2 gives 128.
                    _devInfo.iPacketSize_x = (int)System.Math.Pow(2, (pageData[12] << 8) + pageData[13] + 5);//数据包
                    // Decoded with the system default code page, with NUL padding trimmed.
                    _devInfo.sDevName = System.Text.Encoding.Default.GetString(pageData, 52, 8).Trim('\0');//设备名称
                    _devInfo.sModel = System.Text.Encoding.Default.GetString(pageData, 28, 8).Trim('\0');
                    _devInfo.sVersion = System.Text.Encoding.Default.GetString(pageData, 36, 8).Trim('\0');//设备版本信息
                    // The handle is kept only after the info page read succeeds.
                    _devInfo.hHandle = tempHandle;
                    // Runs on each successful open; its status is ignored.
                    PSEmpty(tempHandle, _devInfo.dwAddr);

                }
            }
            version = _devInfo.sVersion;
            name = _devInfo.sDevName;
            mode = _devInfo.sModel;
            return _devInfo.bOpend;
        }

        public override bool Open()
        {
            // Connects only when the reader is not already flagged open; throws
            // NullReferenceException if init has not run.
            if (!_devInfo.bOpend)
            {
                return openDianRong();
            }
            else
            {
                return _devInfo.bOpend;
            }
        }

        /// <summary>
        /// Native declarations; the calls above treat 0 as success.
        /// </summary>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSGetUDiskNum(ref int iNums);

        [DllImport("SynoAPIEx.dll")]
        public static extern Int32 PSOpenDeviceEx(
            ref IntPtr ptr, //句柄指针
            Int32 nDeviceType,  //设备类型
            Int32 iCom = 2, //端口号
            Int32 iBaud = 1, //波特率系数
            Int32 nPackageSize = 2, //包大小
            Int32 iDevNum = 0);//设备号

        [DllImport("SynoAPIEx.dll")]
        public static extern Int32 PSVfyPwd(
            ref IntPtr hHandle,
            UInt32 nAddr,
            Byte[] password);

        [DllImport("SynoAPIEx.dll")]
        public static extern IntPtr PSErr2Str(Int32 errorCode);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSGetEcho(
            IntPtr hHandle,
            UInt32 nAddr);
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSCloseDeviceEx(
            IntPtr ptr);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSReadInfPage(
            IntPtr ptr,
            UInt32 nAddr,
            Byte[] pInf);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSEmpty(
            IntPtr hHandle,
            UInt32 nAddr);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSGetImage(
            IntPtr hHandle,
            UInt32 nAddr);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSUpImage(
            IntPtr hHandle,
            UInt32 nAddr,
            Byte[] pImageData,
            ref Int32 iImageLength);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSImgData2BMP(
            Byte[] pImgData,
            string pImageFile);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSGenChar(
            IntPtr hHandle,
            UInt32 nAddr,
            Int32 iBufferID);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSRegModule(
            IntPtr hHandle,
            UInt32 nAddr);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSStoreChar(
            IntPtr hHandle,
            UInt32 nAddr,
            Int32 iBufferID,
            Int32 iPageID);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSLoadChar(
            IntPtr hHandle,
            UInt32 nAddr,
            Int32 iBufferID,
            Int32 iIndex);

        [DllImport("SynoAPIEx.dll")]
        public static extern int PSUpChar(
            IntPtr hHandle,
            UInt32 nAddr,
            Int32 iBufferID,
            Byte[] pTemplet,
            ref Int32 iTempletLength);
    }
}
