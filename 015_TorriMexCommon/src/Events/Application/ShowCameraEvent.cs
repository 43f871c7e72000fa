using Microsoft.Practices.Prism.Events;

namespace TorriMex.Common.Events.Application
{
    /// <summary>
    /// Opens the camera given as payload.
    /// </summary>
    public class ShowCameraEvent : CompositePresentationEvent<object>
    {
    }
}
