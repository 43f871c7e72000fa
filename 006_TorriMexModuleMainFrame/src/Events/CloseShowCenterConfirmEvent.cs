/*
 * Prism event with an untyped object payload for its subscribers.
 */
using Microsoft.Practices.Prism.Events;
using System;

namespace TorriMex.Module.MainFrame.Events
{
    public class CloseShowCenterConfirmEvent : CompositePresentationEvent<Object>
    {
    }
}
