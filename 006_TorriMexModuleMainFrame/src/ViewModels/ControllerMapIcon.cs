/*
 * Wraps a Device as a map icon: the constructor copies the device's name and location and picks an
 * icon image from its current status. updateLocation writes a dragged position back to the device
 * and calls its updateLocation to store the move. The icon keeps a reference to the same device
 * object, so location changes land on that shared instance.
 */
using TorriMex.ServiceOperation.Device;
using GMap.NET.WindowsPresentation;
using System.Drawing;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class ControllerMapIcon : MapIconBase
    {
        private Device currentItem = null;

        public ControllerMapIcon(Device info)
        {
            currentItem = info;

            // This must run after currentItem is set, because setIcon only acts when the passed
            // device's sid equals currentItem's sid.
            setIcon(info);

            Name = info.deviceName;

            Location = info.location;

        }

        public override void updateLocation(Point newLocation)
        {
            currentItem.location = newLocation;
            currentItem.updateLocation();
        }

        protected override void setIcon(Device dev)
        {
            if (dev.sid == currentItem.sid)
            {
                switch (dev.currentStatus)
                {
                    case ServiceOperation.Device.DeviceCurrentStatus.DeviceDangerous:
                        Icon = "/TorriMex.Common;Component/Resources/images/devDangerous.png";
                        break;

                    case ServiceOperation.Device.DeviceCurrentStatus.DeviceImportant:
                        Icon = "/TorriMex.Common;Component/Resources/images/devImportant.png";
                        break;

                    case ServiceOperation.Device.DeviceCurrentStatus.DeviceUsing:
                        Icon = "/TorriMex.Common;Component/Resources/images/devUsing.bmp";
                        break;

                    case ServiceOperation.Device.DeviceCurrentStatus.DeviceOffline:
                        Icon = "/TorriMex.Common;Component/Resources/images/offLine.png";
                        break;

                    // Any status not listed above falls back to the devIdel image.
                    default:
                        Icon = "/TorriMex.Common;Component/Resources/images/devIdel.png";
                        break;
                }

            }
        }
    }
}
