/*
 * Base view model for an icon drawn on a map, holding its name, icon and pixel location and
 * raising a change notification when any is set. The constructor subscribes to device-status and
 * map-size events, so subclasses react through setIcon and positions can be rescaled. setLocation
 * and getLocation convert between pixels and a 0–10000 scale of the current map size.
 */
using TorriMex.Common;
using TorriMex.Module.MainFrame.Events;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Events;
using System;
using System.Drawing;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public abstract class MapIconBase : ViewModelBase
    {
        public MapIconBase()
        {
            EventAggregator.GetEvent<DeviceCurrentStatusChangedEvent>().Subscribe(setIcon);
            EventAggregator.GetEvent<MapSizeChangedEvent>().Subscribe(SizeChanged);
        }

        protected TreeViewModel item;
        private Point _location = new Point();
        Point MapSize = new Point();
        void SizeChanged(Point newSize)
        {
            // MapSize stays (0,0) until the first size event arrives.
            MapSize = newSize;
            Location = getLocation(Location.X, Location.Y);
        }
        private string _name;
        private string _icon;
        public Point Location
        {
            get { return _location; }
            set
            {
                _location = value;
                RaisePropertyChanged("Location");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }
        public string Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                RaisePropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Example: point (200,150) on an 800×600 map gives x=2500, y=2500; with MapSize still
        /// zero, the integer division throws.
        /// </summary>
        public void setLocation(Point point, out int x, out int y)
        {
            x = point.X * 10000 / MapSize.X;
            y = point.Y * 10000 / MapSize.Y;
        }
        public Point getLocation(int x, int y)
        {
            // Example: (2500,2500) on an 800×600 map returns (200,150).
            return new Point((int)((double)x / 10000 * MapSize.X), (int)((double)y / 10000 * MapSize.Y));
        }
        public abstract void updateLocation(Point newLocation);
        protected abstract void setIcon(Device obj);
    }
}
