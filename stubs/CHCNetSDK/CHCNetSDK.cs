// Stands in for the Hikvision device network SDK wrapper CHCNetSDK (HCNetSDK.dll), the calls HikCamera makes.
// No Hikvision device or HCNetSDK.dll is on this machine: login and live view fail with the SDK's failure values and error codes.
using System;

public class CHCNetSDK
{
    public const int NET_DVR_NOINIT = 3;
    public const int NET_DVR_NETWORK_FAIL_CONNECT = 7;
    public const int NET_DVR_ORDER_ERROR = 12;

    private static bool initialized;
    private static uint lastError;

    public struct NET_DVR_DEVICEINFO_V30
    {
    }

    public struct NET_DVR_PREVIEWINFO
    {
        public IntPtr hPlayWnd;
        public int lChannel;
        public uint dwStreamType;
        public uint dwLinkMode;
        public bool bBlocked;
        public uint dwDisplayBufNum;
    }

    public delegate void REALDATACALLBACK(int lRealHandle, uint dwDataType, IntPtr pBuffer, uint dwBufSize, IntPtr pUser);

    public static bool NET_DVR_Init()
    {
        initialized = true;
        lastError = 0;
        return true;
    }

    public static bool NET_DVR_Cleanup()
    {
        initialized = false;
        return true;
    }

    public static uint NET_DVR_GetLastError()
    {
        return lastError;
    }

    /// <summary>
    /// Ignores the address, port and credentials and leaves lpDeviceInfo untouched, while the real
    /// SDK tries the device and fills lpDeviceInfo on success.
    /// </summary>
    public static int NET_DVR_Login_V30(string sDVRIP, int wDVRPort, string sUserName, string sPassword, ref NET_DVR_DEVICEINFO_V30 lpDeviceInfo)
    {
        lastError = initialized ? (uint)NET_DVR_NETWORK_FAIL_CONNECT : NET_DVR_NOINIT;
        return -1;
    }

    public static bool NET_DVR_Logout(int iUserID)
    {
        lastError = NET_DVR_ORDER_ERROR;
        return false;
    }

    public static int NET_DVR_RealPlay_V40(int iUserID, ref NET_DVR_PREVIEWINFO lpPreviewInfo, REALDATACALLBACK fRealDataCallBack_V30, IntPtr pUser)
    {
        lastError = NET_DVR_ORDER_ERROR;
        return -1;
    }

    public static bool NET_DVR_CapturePicture(int lRealHandle, string sPicFileName)
    {
        lastError = NET_DVR_ORDER_ERROR;
        return false;
    }

    public static bool NET_DVR_StopRealPlay(int iRealHandle)
    {
        lastError = NET_DVR_ORDER_ERROR;
        return false;
    }
}
