/*
 * Draws one region as a draggable icon on a GMap.NET map, with the icon and caption following the
 * region's emergency status. Dragging the icon moves the marker and writes the new position back
 * to the region. The constructor loads the first image, and refreshStatus swaps in a newer region
 * object and redraws on the UI thread. The mouse handlers work through mouse capture and the map's
 * CanDragMap flag, so dragging the icon does not pan the map. A drag ends with the region's
 * updateLat_Lng call when the button is released.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GMap.NET.WindowsPresentation;
using DalsaVo;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Commands;
using GMap.NET;
using TorriMex.Basic;


namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// CustomMarker.xaml 的交互逻辑
    /// </summary>
    public partial class CustomMarker : UserControl
    {
        GMapMarker Marker;
        GMapControl MainWindow;
        string _path;

        /// <summary>
        /// Used to release the GDI bitmap handle that Bitmap.GetHbitmap allocates in refreshImage,
        /// which the garbage collector does not free.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        public CustomMarker(GMapControl window, GMapMarker marker, ControllerRegion dev)
        {
            InitializeComponent();
            // dev must be assigned before setIcon, because refreshImage reads its status and name;
            // MainWindow and Marker are not needed for that and are set afterwards.
            this.dev = dev;
            setIcon();
            this.MainWindow = window;
            this.Marker = marker;
            this.lbName.Text = dev.regionName ;
            this.Cursor = Cursors.Hand;
            this.Loaded += new RoutedEventHandler(CustomMarkerDemo_Loaded);
        }

        public ControllerRegion dev { get; private set; }

        public DelegateCommand<GMapMarker> locactionCommand { get; set; }

        #region 设置图标的属性
        protected  void setIcon()
        {
            this.icon.ToolTip = dev.regionName ;
            //根据状态显示
            refreshImage();
        }
        #endregion

        
        #region update图形

        /// <summary>
        /// Built lazily as a defaultSkin folder under the executable path, and the folder is
        /// created on first access if it does not exist.
        /// </summary>
        public string path
        {
            get
            {
                if (String.IsNullOrWhiteSpace(_path))
                {
                    _path =Path.Combine( DalsaVo.ApplicationFilePath.excutePath ,"defaultSkin");
                    if (!Directory.Exists(_path))
                    {
                        Directory.CreateDirectory(_path);
                    }
                }
                return _path;
            }
        }

        /// <summary>
        /// 外界刷新状态
        /// </summary>
        /// <param name="regionStatus"></param>
        public void refreshStatus(ControllerRegion  regionStatus)
        {
            // dev is replaced at once, but the redraw is queued with BeginInvoke on this control's
            // dispatcher, so a caller on another thread returns before the icon and caption
            // change.
            this.dev = regionStatus;
            this.Dispatcher.BeginInvoke(new Action(() => refreshImage()));
        }

        /// <summary>
        /// 更新图片
        /// </summary>
        private void refreshImage()
        {
            // Any non-emergency status uses green.png; Emergency uses red.png, and the caption
            // gets the event name appended only when haveEmgency is set, otherwise it keeps its
            // current text.
            string fileName = @"green.png";
            if (dev.CurrentStatus == RegionCurrentStatus.Emergency)
            {
                fileName = @"red.png";
                if (dev.haveEmgency)
                    lbName.Text  = String.Format("{0}-紧急事件：{1}", 
                        dev.regionName, dev.emergencyDevice.emergencyEvent.eventName);
            }
            else
            {
                lbName.Text = dev.regionName;
            }

            string fileAdd = Path.Combine(path, fileName);
            // If the image file is missing, the icon keeps its previous source while the caption
            // above is still updated.
            if (File.Exists(fileAdd))
            {
                System.Drawing.Image img = System.Drawing.Image.FromFile(fileAdd);
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(img);

                // The System.Drawing bitmap becomes a GDI handle and then a WPF ImageSource; the
                // finally block frees the handle and both drawing objects even if the conversion
                // throws.
                IntPtr hBitmap = bmp.GetHbitmap();
                try
                {
                    ImageSource WpfBitmap =
                        System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

                    this.icon.Source = WpfBitmap;
                }
                finally
                {
                    DeleteObject(hBitmap);
                    bmp.Dispose();
                    img.Dispose();
                }
            }           
        }
        #endregion

        #region 图片上的操作（用于定制操作）
        /// <summary>
        /// Entering the icon disables map panning and leaving re-enables it, so pressing on the
        /// icon drags the marker instead of the map.
        /// </summary>
        private void MarkerControl_MouseLeave(object sender, MouseEventArgs e)
        {
            MainWindow.CanDragMap = true;
        }

        private void CustomMarkerDemo_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves apply only while this control holds mouse capture, taken on button-down, so a
            // drag started elsewhere that passes over the icon does not move it.
            if (e.LeftButton == MouseButtonState.Pressed && this.IsMouseCaptured)//屏蔽从单位窗口直接拖动图标过来
            {
                Point p = e.GetPosition(MainWindow);
                // The pointer position relative to the map becomes latitude/longitude; zx gets the
                // latitude, zy the longitude and zZoom the map zoom, and these are held on the
                // region until release.
                Marker.Position = MainWindow.FromLocalToLatLng((int)p.X, (int)p.Y);
                dev.zx = Marker.Position.Lat;
                dev.zy = Marker.Position.Lng;
                dev.zZoom = MainWindow.Zoom;
            }
        }

        private void CustomMarkerDemo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.IsMouseCaptured)
            {
                Mouse.Capture(null);
            }
            MainWindow.CanDragMap = true;

            // updateLat_Lng runs on every left-button release, including a plain click with no
            // movement.
            dev.updateLat_Lng();
        }

        private void CustomMarkerDemo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture keeps move events coming to the icon even when the pointer outruns it during
            // a drag.
            if (!this.IsMouseCaptured)
            {
                Mouse.Capture(this);
            }
            MainWindow.CanDragMap = false;
        }

        private void MarkerControl_MouseEnter(object sender, MouseEventArgs e)
        {
            MainWindow.CanDragMap = false;
        }

        #endregion
        void CustomMarkerDemo_Loaded(object sender, RoutedEventArgs e)
        {
            // Freezes whatever image is set at load time; images set later by refreshStatus are
            // new objects and are not frozen here.
            if (icon.Source != null && icon.Source.CanFreeze)
            {
                icon.Source.Freeze();
            }
        }
    }
}
