/*
 * Lets a drag source report which drop effects its data context allows.
 */
using System.Windows;

namespace TorriMex.Module.MainFrame.Behaviors.DragAndDrop
{
  interface IDragable
  {
    DragDropEffects GetDragEffects(object dataContext);
  }
}
