/*
 * Declares the native entry points of win_sta_core.dll used by IPCameraCenter: global pre-init and
 * after-fini, session login and logout, starting monitor and call tasks, answering and stopping
 * tasks, and simulating a terminal key. Each import uses the cdecl convention, and strings are
 * marshalled with the default ANSI character set.
 */
using System;
using System.Runtime.InteropServices;

namespace TorriMex.ServiceOperation.Camera
{
    public   class SDK
    {
        /// <summary>
        /// Holds the library file name, which is resolved by the normal DLL search at the first
        /// call.
        /// </summary>
        const string SDKFolder = "win_sta_core.dll";

        /// <summary>
        /// The callback delegate passed here must stay alive as long as the library may call it;
        /// IPCameraCenter keeps it in a field.
        /// </summary>
        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern void win_sta_pre_init(string module_path, SDK_CAllBack func, int usr_data);

        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern void win_sta_aft_fini();

        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 win_sta_init(string svr_ip, ushort svr_port, string usr_name, string usr_pwd);

        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 win_sta_fini(Int32 sessionClient);

        /// <summary>
        /// Stops a task by its guid; IPCameraCenter uses it for both monitor and talk tasks.
        /// </summary>
        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 win_sta_stop_task(Int32 sess_client, string tsk_guid);

        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 win_sta_start_monitor(Int32 sess_client, string callee_guid, Int32 ch_idx, Int32 strm, Int32 md_tp, Int32 proto, IntPtr wnd);

        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 win_sta_usr_call_req(Int32 sess_client, string callee_guid, Int32 ch_idx, Int32 strm, Int32 md_tp, Int32 proto, IntPtr wnd);

        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 win_sta_usr_call_req_ret(Int32 sess_client, string tsk_guid, Int32 status, IntPtr wnd);

        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 win_sta_exec_manual_tsk_speak(Int32 sess_client, Int32 md_tp, Int32 trans_proto, string list_dst_guid, Int32 vol);

        [DllImport(SDKFolder, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 win_simulate_event_key(Int32 sess_client, string usr_guid);




    }
}
