/*
 * Prism event handing the published CabinDevice to each subscriber.
 */
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Module.MainFrame.Events
{
    public class SipCallEvent : CompositePresentationEvent<CabinDevice>
    {
    }
}
