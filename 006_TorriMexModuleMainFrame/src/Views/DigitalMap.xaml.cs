using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorriMex.Module.MainFrame.ViewModels;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// DigitalMap.xaml 的交互逻辑
    /// </summary>
    public partial class DigitalMap : UserControl
    {
        public DigitalMap()
        {
            // Builds the XAML-defined content; named elements exist only afterwards.
            InitializeComponent();
        }

        #region 图标拖动
        private void Icon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((IInputElement)sender);
        }

        private void Icon_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a drag that began with a press on this icon moves it; the place is in the
            // grid's 1000 x 750 units, the map size the icons are given.
            FrameworkElement element = (FrameworkElement)sender;
            if (e.LeftButton == MouseButtonState.Pressed && element.IsMouseCaptured)
            {
                Point p = e.GetPosition(mapGrid);
                ((MapIconBase)element.DataContext).Location = new System.Drawing.Point((int)p.X, (int)p.Y);
            }
        }

        private void Icon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The place is saved to the device or region on the 0–10000 scale on release.
            FrameworkElement element = (FrameworkElement)sender;
            if (element.IsMouseCaptured)
            {
                Mouse.Capture(null);
                MapIconBase icon = (MapIconBase)element.DataContext;
                int x, y;
                icon.setLocation(icon.Location, out x, out y);
                icon.updateLocation(new System.Drawing.Point(x, y));
            }
        }
        #endregion
    }
}
