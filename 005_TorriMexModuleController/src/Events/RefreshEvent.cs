/*
 * A Prism event-aggregator event carrying an untyped object payload.
 */
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Module.Controller.Events
{
    public class RefreshEvent : CompositePresentationEvent<object>
    {
        public RefreshEvent():base()
        {
            
        }
    }
}
