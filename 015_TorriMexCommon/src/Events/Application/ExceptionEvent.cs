using System;
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Common.Events.Application
{
    /// <summary>
    /// Carries an exception the program did not handle.
    /// </summary>
    public class ExceptionEvent : CompositePresentationEvent<Exception>
    {
    }
}
