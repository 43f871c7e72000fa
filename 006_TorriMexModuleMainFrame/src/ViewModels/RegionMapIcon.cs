/*
 * Shows a ControllerRegion as a map icon with a fixed region image and the region's name and
 * location; moving the icon stores the new point on the region and calls its updateLocation.
 */
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using GMap.NET.WindowsPresentation;
using System.Drawing;
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class RegionMapIcon : MapIconBase
    {
        private ControllerRegion currentItem = null;

        public RegionMapIcon(ControllerRegion info)
        {
            // The image is chosen only here; setIcon below has an empty body, so a device status
            // never changes it.
            Icon = "/TorriMex.Common;Component/Resources/images/regionNormal.png";
            currentItem = info;
            Name = info.regionName;
            Location = info.location;
        }

        public override void updateLocation(Point newLocation)
        {
            currentItem.location = newLocation;
            currentItem.updateLocation();
        }

        protected override void setIcon(Device obj)
        {          
        }
    }
}
