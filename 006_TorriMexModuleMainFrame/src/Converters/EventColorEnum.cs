/*
 * Holds two string constants rather than an enum, and each constant's value equals its own field
 * name.
 */
using System;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using System.Windows;

namespace TorriMex.Module.MainFrame.Converters
{
    public class EventColorEnum
    {
        public const String EventForeGround = "EventForeGround";
        public const String SelectedEventBackGround = "SelectedEventBackGround";
    }
}
