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

        /// <summary>
        /// NEW_VERSION under the name SpeechLibPlayer compares with; that way speaks through
        /// System.Speech (no Baidu service is called).
        /// </summary>
        Baidu = NEW_VERSION,
    }
}
