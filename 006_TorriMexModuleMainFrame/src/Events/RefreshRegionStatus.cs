/*
 * Prism event carrying a ControllerRegion; unlike its siblings, its name lacks an Event suffix.
 */
using Microsoft.Practices.Prism.Events;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;

namespace TorriMex.Module.MainFrame.Events
{
    public class RefreshRegionStatus : CompositePresentationEvent<ControllerRegion>
    {
    }
}
