using Microsoft.Practices.Prism.Events;

namespace TorriMex.Common.Events.Application
{
    /// <summary>
    /// Asks the program to exit; the payload is the exit code, 0 for a normal exit.
    /// </summary>
    public class ExitEvent : CompositePresentationEvent<int>
    {
    }
}
