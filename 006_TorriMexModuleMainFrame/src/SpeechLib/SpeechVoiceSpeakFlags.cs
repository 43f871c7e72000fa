/*
 * Option bits for ISpeechVoice.Speak; members are powers of two, so they can be combined.
 */
using System.Runtime.InteropServices;

namespace SpeechLib
{
    [TypeIdentifier("c866ca3a-32f7-11d2-9602-00c04f8ee628", "SpeechLib.SpeechVoiceSpeakFlags")]
    public enum SpeechVoiceSpeakFlags
    {
        SVSFDefault = 0,//默认值
        SVSFlagsAsync = 1,//语音异步
        SVSFPurgeBeforeSpeak = 2,//语音队列
        SVSFIsFilename = 4,
        SVSFIsXML = 8,
        SVSFIsNotXML = 16,
        SVSFPersistXML = 32,
        SVSFNLPSpeakPunc = 64,
        SVSFNLPMask = 64,
        /// <summary>
        /// Equals 1+2+4+8+16+32+64, covering every flag above, so SVSFNLPMask adds no new bit.
        /// </summary>
        SVSFVoiceMask = 127,
        /// <summary>
        /// -128 is ~127 in two's complement: every bit outside SVSFVoiceMask.
        /// </summary>
        SVSFUnusedFlags = -128,
    }
}
