using System.ComponentModel;

namespace TorriMex.ServiceOperation.Voice
{
    public enum CabinDataType
    {
        /// <summary> 语音文件 </summary>
        [Description("语音文件")]
        VoiceData = 0x01,
        /// <summary> 新版语音文件 </summary>
        [Description("新版语音文件")]
        VoiceDataNew = 0x02,
        /// <summary> 固件文件 </summary>
        [Description("固件文件")]
        FirmwareData = 0x03,
        /// <summary> LED文件 </summary>
        [Description("LED文件")]
        LEDData = 0x04
    }
}
