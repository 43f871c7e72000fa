/*
 * Provides three static Prism commands for the main frame to bind. ConfirmEventCommand calls
 * confirmALLEvent on a new EventManagement. AutoMonitorCommand publishes AutoMonitorEvent with
 * true. SwitchVoiceCommand flips the shared EnvironmentInfo.switchVoice flag and publishes the new
 * value as SwitchAlarmEvent.
 */
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.MainFrame.Events;
using TorriMex.ServiceOperation.Event;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.MainFrame.Commands
{
    public class GlobalCommands:UnityContainerBase
    {
        /// <summary>
        /// 确认所有报警
        /// </summary>
        public static DelegateCommand ConfirmEventCommand = new DelegateCommand(doConfirmEvent);

        /// <summary>
        /// 自动监控
        /// </summary>
        public static DelegateCommand AutoMonitorCommand = new DelegateCommand(doMonitor);

        public static DelegateCommand SwitchVoiceCommand = new DelegateCommand(switchVoice);

        private static void doConfirmEvent()
        {
            EventManagement em = new EventManagement();
            em.confirmALLEvent();
        }

        private static void doMonitor()
        {
            StaticEventAggregator.GetEvent<AutoMonitorEvent>().Publish(true);
        }

        private static void switchVoice()
        {
            // The flag is flipped before publishing, so subscribers receive the state just set,
            // not the previous one.
            EnvironmentInfo.switchVoice = !EnvironmentInfo.switchVoice;
            StaticEventAggregator.GetEvent<SwitchAlarmEvent>().Publish(EnvironmentInfo.switchVoice);
        }
    }
}
