// SpVoice.cs — stands in for the SAPI SpVoice coclass interface (COM interop type; SAPI supplies the object on Windows)
using System.Runtime.InteropServices;

namespace SpeechLib
{
    [TypeIdentifier]
    [Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
    [ComImport]
    public interface SpVoice : ISpeechVoice
    {
    }
}
