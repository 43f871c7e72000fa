// Stands in for GMap.NET.WindowsPresentation (the WPF map control of GMap.NET). It is not a map
// renderer: it draws no tiles. It keeps the centre, zoom and markers, places each marker's Shape on a
// plain canvas through the Web Mercator projection (256-pixel tiles), and pans with the drag button.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsPresentation
{
    public class GMapControl : Control
    {
        private readonly Canvas canvas = new Canvas { Background = Brushes.Transparent, ClipToBounds = true };
        private PointLatLng position;
        private double zoom;
        private bool showCenter = true;
        private Point dragFrom;

        public GMapControl()
        {
            Focusable = true;
            Manager = new GMaps();
            DragButton = MouseButton.Right;
            CanDragMap = true;
            Markers = new ObservableCollection<GMapMarker>();
            Markers.CollectionChanged += Markers_CollectionChanged;
            AddVisualChild(canvas);
        }

        public GMaps Manager { get; private set; }

        public GMapProvider MapProvider { get; set; }

        public string CacheLocation { get; set; }

        public MouseButton DragButton { get; set; }

        public bool CanDragMap { get; set; }

        public ObservableCollection<GMapMarker> Markers { get; private set; }

        public PointLatLng Position
        {
            get { return position; }
            set
            {
                position = value;
                UpdateMarkers();
            }
        }

        /// <summary>
        /// A plain property with no MinZoom or MaxZoom, so any value, even negative, is kept, while
        /// GMap.NET's Zoom is a dependency property clamped to that range.
        /// </summary>
        public double Zoom
        {
            get { return zoom; }
            set
            {
                zoom = value;
                UpdateMarkers();
            }
        }

        public bool ShowCenter
        {
            get { return showCenter; }
            set
            {
                showCenter = value;
                InvalidateVisual();
            }
        }

        public PointLatLng FromLocalToLatLng(int x, int y)
        {
            return FromLocal(x, y);
        }

        internal void UpdateMarker(GMapMarker marker)
        {
            if (marker.Shape == null || VisualTreeHelper.GetParent(marker.Shape) != canvas)
                return;
            Point centre = ToPixel(position);
            Point p = ToPixel(marker.Position);
            Canvas.SetLeft(marker.Shape, p.X - centre.X + ActualWidth / 2 + marker.Offset.X);
            Canvas.SetTop(marker.Shape, p.Y - centre.Y + ActualHeight / 2 + marker.Offset.Y);
            Panel.SetZIndex(marker.Shape, marker.ZIndex);
        }

        private void UpdateMarkers()
        {
            foreach (GMapMarker marker in Markers)
                UpdateMarker(marker);
        }

        private void Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            canvas.Children.Clear();
            foreach (GMapMarker marker in Markers)
            {
                marker.Map = this;
                if (marker.Shape != null)
                    canvas.Children.Add(marker.Shape);
            }
            UpdateMarkers();
        }

        private double MapSize
        {
            get { return 256 * Math.Pow(2, zoom); }
        }

        private Point ToPixel(PointLatLng p)
        {
            double lat = Math.Max(-85.05112878, Math.Min(85.05112878, p.Lat));
            double sinLat = Math.Sin(lat * Math.PI / 180);
            return new Point((p.Lng + 180) / 360 * MapSize,
                (0.5 - Math.Log((1 + sinLat) / (1 - sinLat)) / (4 * Math.PI)) * MapSize);
        }

        private PointLatLng FromLocal(double x, double y)
        {
            Point centre = ToPixel(position);
            double px = centre.X + x - ActualWidth / 2;
            double py = centre.Y + y - ActualHeight / 2;
            double lat = 90 - 360 * Math.Atan(Math.Exp((py / MapSize - 0.5) * 2 * Math.PI)) / Math.PI;
            return new PointLatLng(lat, px / MapSize * 360 - 180);
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return canvas;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            canvas.Measure(constraint);
            return new Size();
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            canvas.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdateMarkers();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (!showCenter)
                return;
            Pen pen = new Pen(Brushes.Red, 1);
            Point c = new Point(ActualWidth / 2, ActualHeight / 2);
            drawingContext.DrawLine(pen, new Point(c.X - 5, c.Y), new Point(c.X + 5, c.Y));
            drawingContext.DrawLine(pen, new Point(c.X, c.Y - 5), new Point(c.X, c.Y + 5));
        }

        /// <summary>
        /// No mouse wheel handling here, so the wheel does not zoom, unlike GMap.NET, where wheel
        /// zoom is on by default.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (CanDragMap && e.ChangedButton == DragButton && CaptureMouse())
                dragFrom = e.GetPosition(this);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!IsMouseCaptured)
                return;
            Point to = e.GetPosition(this);
            Position = FromLocal(ActualWidth / 2 + dragFrom.X - to.X, ActualHeight / 2 + dragFrom.Y - to.Y);
            dragFrom = to;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.ChangedButton == DragButton && IsMouseCaptured)
                ReleaseMouseCapture();
        }
    }

    public class GMapMarker
    {
        private PointLatLng position;
        private Point offset;
        private int zIndex;

        public GMapMarker(PointLatLng pos)
        {
            position = pos;
        }

        internal GMapControl Map { get; set; }

        /// <summary>
        /// In this stub a Shape set after the marker joins Markers stays off the canvas until the
        /// collection changes again; GMap.NET shows the new shape.
        /// </summary>
        public UIElement Shape { get; set; }

        public PointLatLng Position
        {
            get { return position; }
            set
            {
                position = value;
                Update();
            }
        }

        public Point Offset
        {
            get { return offset; }
            set
            {
                offset = value;
                Update();
            }
        }

        public int ZIndex
        {
            get { return zIndex; }
            set
            {
                zIndex = value;
                Update();
            }
        }

        private void Update()
        {
            if (Map != null)
                Map.UpdateMarker(this);
        }
    }
}
