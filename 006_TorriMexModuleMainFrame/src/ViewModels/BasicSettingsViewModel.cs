/*
 * Backs the basic settings window. Each option is bound straight to shared settings in
 * EnvironmentInfo or AppConfig.Instance, so a change applies as soon as its setter runs rather
 * than on a save. The close-behaviour choice is held in three local flags. The constructor seeds
 * them from EnvironmentInfo, and each setter folds them back into EnvironmentInfo.closeStatus
 * through refreshCloseOption. Closing the window publishes SwitchAlarmEvent only when a voice
 * switch was touched, so other listeners can react to the new alarm setting.
 */
using TorriMex.Common;
using TorriMex.Basic;
using TorriMex.Module.MainFrame.Events;
namespace TorriMex.Module.MainFrame.ViewModels
{
    public class BasicSettingsViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// These two flags are set by the voice setters and read only in Close, to decide whether
        /// SwitchAlarmEvent is published.
        /// </summary>
        bool bchangedVoice = false;
        bool bchangedImportantVoice = false;
        public BasicSettingsViewModel(): base(WindowNames.BasicSettings)
        {
            // Going through the setters here also runs refreshCloseOption, so opening the window
            // rewrites closeStatus from the current options.
            if (EnvironmentInfo.closeAlwaysAsk)
            {
                AskAlways = true;
            }
            else
            {                
                if (EnvironmentInfo.closeOption)
                {
                    MinProgram = true;
                }
                else ExitProgram = true;
            }
           
        }
        bool _askAlways;
        /// <summary>
        /// Each close-option setter stores its flag, recomputes closeStatus, then raises a
        /// notification. None of them clears the other two flags.
        /// </summary>
        public bool AskAlways{get{return _askAlways;}set{_askAlways = value;refreshCloseOption();RaisePropertyChanged("AskAlways");}}
        bool _exitProgram;
        public bool ExitProgram{get{return _exitProgram;}set{_exitProgram = value; refreshCloseOption();RaisePropertyChanged("ExitProgram");}}
        bool _minProgram;
        public bool MinProgram{get{return _minProgram;}set{_minProgram = value; refreshCloseOption();RaisePropertyChanged("ExitProgram");}}

        void refreshCloseOption()
        {
            // When AskAlways is on, the alwaysAsk bit is OR-ed in and nothing else changes.
            // Otherwise the status is first AND-ed with the closePorgram value. Then that bit is
            // OR-ed back when MinProgram is set, or the status is AND-ed with the alwaysAsk value.
            // ExitProgram itself is never read here; its setter only triggers this call.
            if(AskAlways)
            {
                EnvironmentInfo.closeStatus |= (int)closeMode.alwaysAsk;
            }
            else
            {
                EnvironmentInfo.closeStatus &= (int)closeMode.closePorgram;
                if (MinProgram)
                {
                    EnvironmentInfo.closeStatus |= (int)closeMode.closePorgram;
                }
                else
                {
                    EnvironmentInfo.closeStatus &= (int)closeMode.alwaysAsk;
                }
            }
        }
        /// <summary>
        /// Marks the voice switch as touched even when it is set back to its old value, so Close
        /// will still publish.
        /// </summary>
        public bool SwitchVoice { get { return EnvironmentInfo.switchVoice; } set { EnvironmentInfo.switchVoice = value; bchangedVoice = true; RaisePropertyChanged("SwitchVoice");} }

        /// <summary>
        /// The written value is ignored: writing true or false both select their own type. Both
        /// names are raised so the paired binding refreshes.
        /// </summary>
        public bool Alarm { get { return EnvironmentInfo.voiceType == AlarmType.Alarm; } set { var status = value; EnvironmentInfo.voiceType = AlarmType.Alarm; RaisePropertyChanged("Alarm"); RaisePropertyChanged("PlayVoice"); } }
        public bool PlayVoice { get { return EnvironmentInfo.voiceType == AlarmType.PlayVoice; } set { var status = value; EnvironmentInfo.voiceType = AlarmType.PlayVoice; RaisePropertyChanged("PlayVoice"); RaisePropertyChanged("Alarm"); } }
        public bool SwitchImportantVoice { get { return EnvironmentInfo.switchImportantVoice; } set { EnvironmentInfo.switchImportantVoice = value; bchangedImportantVoice = true; RaisePropertyChanged("SwitchImportantVoice"); } }
        public bool StartWithWindows { get { return EnvironmentInfo.startWithWindows; } set { EnvironmentInfo.startWithWindows = value;  RaisePropertyChanged("StartWithWindows"); } }

        /// <summary>
        /// 摄像头是否自当拍照
        /// </summary>
        public bool AutoCamera { get { return EnvironmentInfo.centerverifyAutoCamera; } set { EnvironmentInfo.centerverifyAutoCamera = value; RaisePropertyChanged("AutoCamera"); } }

        /// <summary>
        /// Plain pass-throughs to EnvironmentInfo, with change notification and no validation.
        /// </summary>
        public bool Access0x83 { get { return EnvironmentInfo.Access0x83; } set { EnvironmentInfo.Access0x83 = value; RaisePropertyChanged("Access0x83"); } }
        /// <summary>
        /// 现金柜屏幕出口模式
        /// </summary>
        public bool Cash111COutput { get { return EnvironmentInfo.Cash111COutput; } set { EnvironmentInfo.Cash111COutput = value; RaisePropertyChanged("Cash111COutput"); } }
        public bool Access101COutput { get { return EnvironmentInfo.Access101COutput; } set { EnvironmentInfo.Access101COutput = value; RaisePropertyChanged("Access101COutput"); } }
        public bool Cash10e0Output { get { return EnvironmentInfo.Cash10e0Output; } set { EnvironmentInfo.Cash10e0Output = value; RaisePropertyChanged("Cash10e0Output"); } }

        /// <summary>
        /// 中控开门等待时间
        /// </summary>
        public int CenterverifyTimeOut { get { return EnvironmentInfo.centerverifyTimeOut; } set { EnvironmentInfo.centerverifyTimeOut = value; RaisePropertyChanged("CenterverifyTimeOut"); } }

        public override void Close()
        {
            // The payload is switchVoice, even when only the important-voice switch changed.
            if (bchangedVoice || bchangedImportantVoice)
                EventAggregator.GetEvent<SwitchAlarmEvent>().Publish(EnvironmentInfo.switchVoice);
            base.Close();
        }
        /// <summary>
        /// 地图是否使用图片
        /// </summary>
        public bool MapUsePicture { get { return EnvironmentInfo.mapUsePicture; } set { if (value) EnvironmentInfo.mapUsePicture = true; RaisePropertyChanged("MapUsePicture"); } }
        /// <summary>
        /// 地图是否使用GMap
        /// </summary>
        public bool MapUseMap { get { return !EnvironmentInfo.mapUsePicture; } set { if (value) EnvironmentInfo.mapUsePicture = false; RaisePropertyChanged("MapUseMap"); } }

        /// <summary>
        /// 远程开门是否报警
        /// </summary>
        public bool remoteOpenDoorAlarm { get { return EnvironmentInfo.remoteOpenDoorAlarm; } set { if (value) EnvironmentInfo.remoteOpenDoorAlarm = true; RaisePropertyChanged("remoteOpenDoorAlarm"); } }
        /// <summary>
        /// 远程开门是否响铃
        /// </summary>
        public bool remoteOpenDoorLing { get { return !EnvironmentInfo.remoteOpenDoorAlarm; } set { if (value) EnvironmentInfo.remoteOpenDoorAlarm = false; RaisePropertyChanged("remoteOpenDoorLing"); } }

        /// <summary>
        /// Unlike the properties above, these four go to AppConfig.Instance instead of
        /// EnvironmentInfo.
        /// </summary>
        public int capturePictureInter { get { return AppConfig.Instance.capturePictureInter; } set { AppConfig.Instance.capturePictureInter = value; RaisePropertyChanged("capturePictureInter"); } }
        public int capturePictureTimes { get { return AppConfig.Instance.capturePictureTimes; } set { AppConfig.Instance.capturePictureTimes = value; RaisePropertyChanged("capturePictureTimes"); } }

        public bool offLineAlarm { get { return AppConfig.Instance.offLineAlarm; } set { AppConfig.Instance.offLineAlarm = value; RaisePropertyChanged("offLineAlarm"); } }

        /// <summary>
        /// 是否上电重启
        /// </summary>
        public bool moniReset { get { return AppConfig.Instance.moniReset; } set { AppConfig.Instance.moniReset = value; RaisePropertyChanged("moniReset"); } }
    }
}
