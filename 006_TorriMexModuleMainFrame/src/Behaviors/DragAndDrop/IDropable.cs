/*
 * Drop target contract: reports allowed effects for a source over a destination, and performs the
 * drop.
 */
using System.Windows;

namespace TorriMex.Module.MainFrame.Behaviors.DragAndDrop
{
  interface IDropable
  {
    DragDropEffects GetDropEffects(object srcData, object desData);

    void Drop(object srcData, object desData);
  }
}
