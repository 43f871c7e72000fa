using Microsoft.Practices.Prism.Events;

namespace TorriMex.Common.Events.Application
{
    /// <summary>
    /// Published when the phone window closes.
    /// </summary>
    public class ClosePhone : CompositePresentationEvent<object>
    {
    }
}
