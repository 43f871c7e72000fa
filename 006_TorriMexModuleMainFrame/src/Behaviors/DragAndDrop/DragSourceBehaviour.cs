/*
 * Starts a WPF drag from the attached element once the left button is held and the pointer has
 * moved past the system drag threshold. The preview button-down records a start point. The preview
 * mouse-move checks the button, the user privilege and the distance, then asks the element's
 * IDragable data context which effects are allowed. MouseLeave clears the start point, so coming
 * back over the element needs a fresh press before a drag can begin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using TorriMex.Module.MainFrame.ViewModels;

namespace TorriMex.Module.MainFrame.Behaviors.DragAndDrop
{
    public class DragSourceBehaviour : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(AssociatedObject_MouseLeftButtonDown);
            AssociatedObject.PreviewMouseMove += new MouseEventHandler(AssociatedObject_PreviewMouseMove);
            AssociatedObject.MouseLeave += new MouseEventHandler(AssociatedObject_MouseLeave);
        }

        /// <summary>
        /// Null until a button-down on the element; GetPosition(null) is used both here and in the
        /// distance check, so both points are measured against the same root.
        /// </summary>
        private Point? _startPoint;

        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
        }

        private void AssociatedObject_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || !_startPoint.HasValue)
                return;
            // Users whose privilege is 工作人员 can never start a drag, whatever the distance.
            if (ButtonEnableManagement.Instance.pri == ServiceOperation.User.UserPrivilege.工作人员)
            {
                return;
            }

            if (!HasMouseMovedFarEnough(e))
                return;

            IDragable drag = AssociatedObject.DataContext as IDragable;
            if (drag != null)
            {
                DataObject data = new DataObject();
                // The dragged item chooses its own effect; None ends here without starting a drag.
                DragDropEffects effect = drag.GetDragEffects(drag);
                if (effect == DragDropEffects.None)
                    return;
                // The payload is keyed by the TreeViewModel type, the same key DropTargetBehaviour
                // looks up, and DoDragDrop blocks until the drop completes or is cancelled.
                data.SetData(typeof(TreeViewModel), AssociatedObject.DataContext);
                DragDrop.DoDragDrop(AssociatedObject, data, effect);
            }
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            _startPoint = null;
        }

        private bool HasMouseMovedFarEnough(MouseEventArgs e)
        {
            // The check is strictly greater: with a threshold of 4, a move from (100,50) to
            // (104,50) does not start a drag, but a move to (105,50) does.
            Vector change = _startPoint.Value - e.GetPosition(null);
            return (Math.Abs(change.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(change.Y) > SystemParameters.MinimumVerticalDragDistance);
        }
    }
}
