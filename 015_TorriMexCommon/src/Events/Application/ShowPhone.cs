using Microsoft.Practices.Prism.Events;

namespace TorriMex.Common.Events.Application
{
    /// <summary>
    /// Opens the phone window for the IPPhone given as payload.
    /// </summary>
    public class ShowPhone : CompositePresentationEvent<object>
    {
    }
}
