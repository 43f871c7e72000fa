/*
 * Describes a phone SDK's state-change record and its callback. The byte-packed struct holds the
 * old and new IPPhonestate, a peer call id, a message and a code. The Cdecl delegate receives the
 * record and a call-centre value as raw pointers, and the receiver must marshal them itself.
 */
using System;
using System.Runtime.InteropServices;

namespace TorriMex.ServiceOperation.Phone.Haoyun
{
    /// <summary>
    /// Pack = 1 removes padding, and with the default Ansi character set each ByValTStr takes one
    /// byte per character. The record is 4 + 4 + 32 + 256 + 4 = 300 bytes. SizeConst counts the
    /// terminating null, leaving at most 31 and 255 characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IPPhoneGeneralState
    {
        public IPPhonestate old_state;
        public IPPhonestate new_state;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string peercallID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string message;
        public int code;
    }

    /// <summary>
    /// The int base keeps each state four bytes wide to match the struct fields. Values are grouped
    /// by tens: power 0–3, registration 10–13, call 20–27, alarm and call centre 28–34, then 40, 50
    /// and 51.
    /// </summary>
    public enum IPPhonestate : int
    {
        GSTATE_POWER_OFF = 0,
        GSTATE_POWER_STARTUP = 1,
        GSTATE_POWER_ON = 2,
        GSTATE_POWER_SHUTDOWN = 3,

        GSTATE_REG_NONE = 10,
        GSTATE_REG_DOING = 11,
        GSTATE_REG_OK = 12,
        GSTATE_REG_FAILED = 13,

        GSTATE_CALL_IDLE = 20,
        GSTATE_CALL_OUT_INVITE = 21,
        GSTATE_CALL_OUT_RINGBACK = 22,
        GSTATE_CALL_OUT_CONNECTED = 23,
        GSTATE_CALL_IN_INVITE = 24,
        GSTATE_CALL_IN_CONNECTED = 25,
        GSTATE_CALL_END = 26,
        GSTATE_CALL_ERROR = 27,

        GSTATE_ANTI_DEMOLITION = 28,
        GSTATE_BUTTON_ALARM = 29,
        GSTATE_CONNECT_CALLCENTER_DOING = 30,
        GSTATE_CONNECT_CALLCENTER_SUC = 31,
        GSTATE_CONNECT_CALLCENTER_FAIL = 32,
        GSTATE_SEND_CALLCENTER_FAIL = 33,
        GSTATE_RECV_CALLCENTER_FAIL = 34,

        GSTATE_HAS_PERSON_ALARM = 40,
        GSTATE_CALL_BUSY = 50,
        GSTATE_INVALID = 51,
    }

    /// <summary>
    /// 状态回调函数
    /// </summary>
    /// <param name="Gstate"></param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void NotifyStateChange(IntPtr Gstate, IntPtr callcenter);

}
