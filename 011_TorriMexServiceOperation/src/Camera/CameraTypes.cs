/*
 * Enumerations and delegate types for the camera module. Display text for each value is set with
 * Description attributes. Many enum members are aliases that share one numeric value and carry the
 * same description, so code that reads a stored number can only recover the value, not which alias
 * was used. The two delegates define callback signatures, one of them marked for native cdecl
 * calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace TorriMex.ServiceOperation.Camera
{
    /// <summary> 监控所在的控制器通道（cameras.deviceTunnel） </summary>
    public enum CameraTunnel
    {
        /// <summary>
        /// -1 marks a camera that is not tied to any channel; INVALID and None are the same value.
        /// </summary>
        [Description("未启用")]
        Disable = -1,
        [Description("未启用")]
        INVALID = Disable,
        [Description("未启用")]
        None = Disable,
        /// <summary>
        /// Value 0 and its aliases all mean the protective cabin.
        /// </summary>
        [Description("防护舱")]
        CabinTunnel = 0,
        [Description("防护舱")]
        Tunnel1 = CabinTunnel,
        [Description("防护舱")]
        pzt = CabinTunnel,
        [Description("防护舱")]
        SINGLE = CabinTunnel,
        [Description("防护舱")]
        主机监控 = CabinTunnel,
        /// <summary>
        /// Values 1 to 4 are doors A to D. The separate C (21) and D (22) members are different
        /// numbers with the same text.
        /// </summary>
        [Description("A门")]
        DoorA = 1,
        [Description("A门")]
        A = DoorA,
        [Description("A门")]
        doorOuter = DoorA,
        [Description("A门")]
        通道1 = DoorA,
        [Description("B门")]
        DoorB = 2,
        [Description("B门")]
        B = DoorB,
        [Description("B门")]
        doorInner = DoorB,
        [Description("B门")]
        通道2 = DoorB,
        [Description("C门")]
        DoorC = 3,
        [Description("C门")]
        通道3 = DoorC,
        [Description("D门")]
        DoorD = 4,
        [Description("D门")]
        通道4 = DoorD,
        /// <summary>
        /// Values 5 to 7 are the cash room doors; their descriptions are not in numeric order (5 is
        /// door 1, 6 is door 3, 7 is door 2).
        /// </summary>
        [Description("加钞间门1")]
        CashTunnel = 5,
        [Description("加钞间门3")]
        SmartTunnel = 6,
        [Description("加钞间门2")]
        SmartICTunnel = 7,
        /// <summary>
        /// Values 17 to 20 split doors A and B into entry and exit directions.
        /// </summary>
        [Description("A门进方向")]
        AIN = 17,
        [Description("A门出方向")]
        AOUT = 18,
        [Description("B门进方向")]
        BIN = 19,
        [Description("B门出方向")]
        BOUT = 20,
        [Description("C门")]
        C = 21,
        [Description("D门")]
        D = 22,
        [Description("门禁监控")]
        DEVICE = 23,
        [Description("门禁监控")]
        门禁监控 = DEVICE,
        [Description("E门")]
        E = 24,
        [Description("F门")]
        F = 25,
        [Description("室内")]
        roomInner = 26,
        [Description("室外")]
        roomOuter = 27,
        [Description("其他1")]
        Other1 = 28,
        [Description("其他2")]
        Other2 = 29,
        [Description("其他3")]
        Other3 = 30,
        [Description("手机")]
        手机 = 31,
        [Description("手机2")]
        手机2 = 32
    }

    /// <summary>
    /// Stored in one byte because the enum's base type is byte.
    /// </summary>
    public enum CameraBrand : byte
    {
        [Description("海康")]
        Hikvision = 0,
        [Description("大华")]
        Dahua = 1,
        [Description("IP对讲")]
        IPCamera = 2
    }

    /// <summary> 打开监控的原因 </summary>
    public enum OpenCameraType
    {
        [Description("报警时启动")]
        EmergencyCall = 1,
        [Description("报警时启动")]
        Emergency = EmergencyCall,
        [Description("报警时启动")]
        报警时启动 = EmergencyCall,
        [Description("中心核实时启动")]
        CenterVerify = 2,
        [Description("中心核实时启动")]
        中心核实时启动 = CenterVerify,
        [Description("IP对讲呼叫")]
        AnswerCall = 3,
        [Description("IP对讲呼叫")]
        OpenCameraTypeIpCameraReport = AnswerCall
    }

    public interface ICamera
    {
    }

    /// <summary>
    /// Cdecl matches the native side's calling convention, so the delegate can be handed to
    /// unmanaged code as a function pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void SDK_CAllBack(Int32 sess_client, Int32 userData, string type, string key, string value, string value2);

    public delegate void ReportIPCameraCallBack(CameraReport report);
}
