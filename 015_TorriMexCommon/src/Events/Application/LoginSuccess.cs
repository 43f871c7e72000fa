using Microsoft.Practices.Prism.Events;

namespace TorriMex.Common.Events.Application
{
    /// <summary>
    /// Published once the user has logged in.
    /// </summary>
    public class LoginSuccess : CompositePresentationEvent<object>
    {
    }
}
