// SpObjectToken.cs — stands in for the SAPI SpObjectToken coclass interface (COM interop type; SAPI supplies the object on Windows)
using System.Runtime.InteropServices;

namespace SpeechLib
{
    [TypeIdentifier]
    [Guid("C74A3ADC-B727-4500-A84A-B526721C8B8C")]
    [ComImport]
    public interface SpObjectToken
    {
    }
}
