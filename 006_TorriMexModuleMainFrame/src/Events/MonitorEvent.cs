/*
 * Prism event whose subscribers receive a plain object payload.
 */
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Module.MainFrame.Events
{
    public class MonitorEvent : CompositePresentationEvent<object>
    {
    }
}
