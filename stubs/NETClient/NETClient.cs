// Stands in for the Dahua NetSDK C# wrapper (NETClient, NET_DEVICEINFO, fDisConnect over dhnetsdk.dll), the calls DahuaCamera makes.
// No Dahua device or dhnetsdk.dll is on this machine: login and live view fail with the SDK's failure value 0.
using System;
using System.Text;

public delegate void fDisConnect(int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser);

public struct NET_DEVICEINFO
{
}

public static class NETClient
{
    private static fDisConnect disConnect;

    public static string LastOperationInfo { get; private set; }

    public static bool NETInit(fDisConnect cbDisConnect, IntPtr dwUser)
    {
        disConnect = cbDisConnect;
        LastOperationInfo = "NETInit";
        return true;
    }

    public static void NETCleanup()
    {
        disConnect = null;
        LastOperationInfo = "NETCleanup";
    }

    public static int NETLogin(string pchDVRIP, ushort wDVRPort, string pchUserName, string pchPassword, out NET_DEVICEINFO lpDeviceInfo, out int error)
    {
        lpDeviceInfo = new NET_DEVICEINFO();
        error = 3;
        LastOperationInfo = string.Format("NETLogin {0}:{1} 无设备应答", pchDVRIP, wDVRPort);
        return 0;
    }

    public static bool NETLogout(int lLoginID)
    {
        LastOperationInfo = "NETLogout: 无效登录句柄";
        return false;
    }

    public static int NETRealPlay(int lLoginID, int nChannelID, IntPtr hWnd)
    {
        LastOperationInfo = "NETRealPlay: 无效登录句柄";
        return 0;
    }

    public static bool NETStopRealPlay(int lRealHandle)
    {
        LastOperationInfo = "NETStopRealPlay: 无效播放句柄";
        return false;
    }

    public static bool NETCapturePicture(int hPlayHandle, string pchPicFileName)
    {
        LastOperationInfo = "NETCapturePicture: 无效播放句柄";
        return false;
    }
}
