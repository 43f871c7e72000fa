/*
 * Prism event carrying an X83CardHolder payload to its subscribers.
 */
using Microsoft.Practices.Prism.Events;
using TorriMex.ServiceOperation.Report;

namespace TorriMex.Module.MainFrame.Events
{
    public class ShowAccess0X83Event:CompositePresentationEvent<X83CardHolder>
    {
    }
}
