/*
 * Prism event carrying a System.Drawing Point, not a WPF Point.
 */
using Microsoft.Practices.Prism.Events;
using System.Drawing;

namespace TorriMex.Module.MainFrame.Events
{
    public class MapSizeChangedEvent : CompositePresentationEvent<Point>
    {
    }
}
