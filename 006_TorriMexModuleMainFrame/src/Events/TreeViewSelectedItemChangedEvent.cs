/*
 * Prism event that delivers the published TreeViewModel to every subscriber.
 */
using Microsoft.Practices.Prism.Events;
using TorriMex.Module.MainFrame.ViewModels;

namespace TorriMex.Module.MainFrame.Events
{
    public class TreeViewSelectedItemChangedEvent : CompositePresentationEvent<TreeViewModel>
    {
    }
}
