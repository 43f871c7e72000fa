/*
 * Makes an element a drop target for tree items and draws feedback over it. On the first DragEnter
 * the behaviour fixes its accepted format to TreeViewModel if the element's data context is an
 * IDropable, and creates one adorner. DragOver asks the IDropable for the effect and passes that
 * effect and the dragged object to the adorner. Drop hands the payload and the target's data
 * context to IDropable.Drop. DragLeave and Drop only hide the adorner, so the same instance is
 * reused on later drags, and every handler marks its event handled.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interactivity;
using System.Windows.Media;
using TorriMex.Module.MainFrame.ViewModels;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;

namespace TorriMex.Module.MainFrame.Behaviors.DragAndDrop
{
    /// <summary>
    /// Draws a line under the element when a drop is allowed, and the dragged item's name to its
    /// right; the constructor adds it to the element's adorner layer, so creating it is enough to
    /// attach it.
    /// </summary>
    internal class TreeViewItemAdorner : Adorner
    {
        AdornerLayer adornerLayer;
        public TreeViewItemAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            adornerLayer = AdornerLayer.GetAdornerLayer(AdornedElement);
            adornerLayer.Add(this);
        }

        object obj;
        DragDropEffects eff;
        /// <summary>
        /// Stores the effect and the object for OnRender, asks the layer to redraw this element's
        /// adorners, and makes the adorner visible again after Remove.
        /// </summary>
        internal void Update(DragDropEffects effs, object obje)
        {
            eff = effs;
            obj = obje;
            adornerLayer.Update(AdornedElement);
            this.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Hides only; the adorner stays in the layer and reappears on the next Update.
        /// </summary>
        public void Remove()
        {
            this.Visibility = Visibility.Hidden;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Sized from DesiredSize and placed at the element's own origin, so the line spans the
            // measured width of the element.
            Rect adornedElementRect = new Rect(this.AdornedElement.DesiredSize);
            SolidColorBrush renderBrush = new SolidColorBrush(Colors.Black);
            Pen renderPen = new Pen(renderBrush, 1.5);
            // The line sits 2 units below the bottom edge and is drawn only when the effect is not
            // None.
            Point p1 = new Point(adornedElementRect.BottomLeft.X, adornedElementRect.BottomLeft.Y + 2);
            Point p2 = new Point(adornedElementRect.BottomRight.X, adornedElementRect.BottomRight.Y + 2);
            if (eff != DragDropEffects.None)
                drawingContext.DrawLine(renderPen, p1, p2);
            if (obj != null)
            {
                if (obj is TreeViewModel)
                {
                    TreeViewModel tree = obj as TreeViewModel;
                    // For a Device the name is deviceName and for a ControllerRegion it is
                    // regionName; any other data leaves it empty, and an empty string is drawn.
                    string devName = "";
                    if (tree.data != null)
                    {
                        if (tree.data is Device)
                        {
                            devName = (tree.data as Device).deviceName;
                        }
                        if (tree.data is ControllerRegion)
                        {
                            devName = (tree.data as ControllerRegion).regionName;
                        }
                    }
                    // The text starts 10 units right of the element: an element 120 wide at the
                    // origin gets its text drawn at (130, 0).
                    Point p3 = new Point(adornedElementRect.TopLeft.X + adornedElementRect.Width + 10, adornedElementRect.TopLeft.Y);
                    FormattedText text = new FormattedText(devName, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("宋体"), 12, Brushes.Gray);
                    drawingContext.DrawText(text, p3);
                }
            }
        }
    }


    public class DropTargetBehaviour : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Null until a DragEnter finds an IDropable data context; once set it stays TreeViewModel
        /// for the life of the behaviour, even if the data context changes.
        /// </summary>
        System.Type dataType;
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.AllowDrop = true;
            AssociatedObject.DragEnter += AssociatedObject_DragEnter;
            AssociatedObject.DragOver += AssociatedObject_DragOver;
            AssociatedObject.DragLeave += AssociatedObject_DragLeave;
            AssociatedObject.Drop += AssociatedObject_Drop;
        }

        /// <summary>
        /// Created on the first DragEnter and kept afterwards; Update and Remove only toggle it.
        /// </summary>
        TreeViewItemAdorner adorner;

        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            if (dataType != null)
            {
                // A drop in any other format is ignored, but the adorner is still hidden.
                if (e.Data.GetDataPresent(dataType))
                {
                    IDropable drop = AssociatedObject.DataContext as IDropable;
                    drop.Drop(e.Data.GetData(dataType), AssociatedObject.DataContext);
                }
            }
            if (adorner != null) adorner.Remove();
            e.Handled = true;
        }

        private void AssociatedObject_DragLeave(object sender, DragEventArgs e)
        {
            if (adorner != null) adorner.Remove();
            e.Handled = true;
        }

        private void AssociatedObject_DragOver(object sender, DragEventArgs e)
        {
            if (dataType != null)
            {
                if (e.Data.GetDataPresent(dataType))
                {
                    IDropable drop = AssociatedObject.DataContext as IDropable;
                    if (drop != null)
                    {
                        e.Effects = drop.GetDropEffects(e.Data.GetData(dataType), drop);
                        // Passing the effect lets the adorner draw the underline only when the
                        // target allows the drop.
                        if (adorner != null) adorner.Update(e.Effects, e.Data.GetData(dataType));
                    }
                }
            }
            e.Handled = true;
        }

        private void AssociatedObject_DragEnter(object sender, DragEventArgs e)
        {
            if (dataType == null)
            {
                if (AssociatedObject.DataContext != null)
                {
                    IDropable drop = AssociatedObject.DataContext as IDropable;
                    if (drop != null)
                    {
                        dataType = typeof(TreeViewModel);
                    }
                }
            }
            // The handler is attached to AssociatedObject, so sender is the element being adorned.
            if (adorner == null) adorner = new TreeViewItemAdorner(sender as UIElement);
            e.Handled = true;
        }
    }
}
