/*
 * Prism event carrying a bool; GlobalCommands publishes the new switchVoice value with it.
 */
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Module.MainFrame.Events
{
    public class SwitchAlarmEvent : CompositePresentationEvent<bool>
    {
    }
}
