using TorriMex.Basic.CArea;
using TorriMex.Basic.Common.Dev;
using TorriMex.Basic.Common.Store;
using TorriMex.Basic.CoreModule;
using TorriMex.Basic.FangTai;
using TorriMex.Basic.INI;
using TorriMex.Basic.PlatCommonTTS;
using TorriMex.Basic.SystemConfig;
using TorriMex.Basic.Unit;
using TorriMex.TcpProtocalDispatch;
using TorriMex.Utilities;
using System.Collections.Concurrent;

namespace TorriMex.Basic
{
    /// <summary>
    /// Selects which speech-output method is used. OLD_VERSION is 0, so it is the default for an
    /// unset or uninitialised value.
    /// </summary>
    public enum TTSType
    {
        /// <summary>
        /// 旧的方式
        /// </summary>
        OLD_VERSION = 0,

        /// <summary>
        /// 新的改进方式
        /// </summary>
        NEW_VERSION = 1,
    }
}
