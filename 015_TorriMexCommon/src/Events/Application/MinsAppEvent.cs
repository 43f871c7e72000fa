using Microsoft.Practices.Prism.Events;

namespace TorriMex.Common.Events.Application
{
    /// <summary>
    /// True hides the program to the tray, false shows it again.
    /// </summary>
    public class MinsAppEvent : CompositePresentationEvent<bool>
    {
    }
}
