/*
 * Prism event with an object payload, passed unchanged to subscribers.
 */
using Microsoft.Practices.Prism.Events;
using System;

namespace TorriMex.Module.MainFrame.Events
{
    public class RefreshMapIconEvent : CompositePresentationEvent<Object>
    {
    }
}
