/*
 * Numbers cabin upload payload kinds from 1 to 4, each with a shorter alias of equal value. No
 * member is zero, so default(CabinDataType) matches no named kind.
 */
using System.ComponentModel;

namespace TorriMex.ServiceOperation.Voice
{
    public enum CabinDataType
    {
        /// <summary> 语音文件 </summary>
        [Description("语音文件")]
        VoiceData = 0x01,
        [Description("语音文件")]
        Voice = VoiceData,
        /// <summary> 新版语音文件 </summary>
        [Description("新版语音文件")]
        VoiceDataNew = 0x02,
        [Description("新版语音文件")]
        Voice_V1 = VoiceDataNew,
        /// <summary> 固件文件 </summary>
        [Description("固件文件")]
        FirmwareData = 0x03,
        [Description("固件文件")]
        FW = FirmwareData,
        /// <summary> LED文件 </summary>
        [Description("LED文件")]
        LEDData = 0x04,
        [Description("LED文件")]
        LED = LEDData
    }
}
