using Microsoft.Practices.Prism.Events;

namespace TorriMex.Common.Events.Application
{
    /// <summary>
    /// Closes the camera view.
    /// </summary>
    public class CloseCameraEvent : CompositePresentationEvent<object>
    {
    }
}
