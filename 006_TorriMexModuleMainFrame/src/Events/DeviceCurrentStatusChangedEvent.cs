/*
 * Prism event that hands subscribers the Device passed to Publish.
 */
using Microsoft.Practices.Prism.Events;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.Module.MainFrame.Events
{
    public class DeviceCurrentStatusChangedEvent:CompositePresentationEvent<Device>
    {
    }
}
