/*
 * Prism event whose subscribers receive an untyped object payload.
 */
using System;
using Microsoft.Practices.Prism.Events;

namespace TorriMex.Module.MainFrame.Events
{
    public class RegionTreeGetEventStatusEvent:CompositePresentationEvent<Object>
    {
    }
}
