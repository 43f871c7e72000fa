/*
 * Prism event with a Boolean payload; GlobalCommands publishes it with true.
 */
using System;
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Module.MainFrame.Events
{
    public class AutoMonitorEvent : CompositePresentationEvent<Boolean>
    {
    }
}
