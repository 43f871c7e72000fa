/*
 * Prism event that passes a DeviceWithEvent object to its subscribers.
 */
using Microsoft.Practices.Prism.Events;
using TorriMex.Module.MainFrame.ViewModels;

namespace TorriMex.Module.MainFrame.Events
{
    public class RefreshEventViewEvent:CompositePresentationEvent<DeviceWithEvent>
    {
    }
}
