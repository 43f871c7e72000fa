/*
 * Prism event delivering a bool payload to its subscribers.
 */
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Module.MainFrame.Events
{
    public class ListenAllEvent : CompositePresentationEvent<bool>
    {
    }
}
