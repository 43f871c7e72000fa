/*
 * Two alarm behaviours; AudioAlarm and EventAlarm are aliases sharing their numbers.
 */
namespace TorriMex.Basic
{
    public enum AlarmType
    {
        Alarm,      //持续报警
        PlayVoice,   //播放语音
        AudioAlarm = Alarm,
        EventAlarm = PlayVoice
    }
}
