/*
 * Tree node for a cabin device that can hold sub-cabins. Its label is the bare device name with no
 * status suffix, and it does not subscribe to status events. Its menu adds cabin management, time
 * sync, status and event-list queries, and deletion.
 */
using TorriMex.Common.Menu;
using TorriMex.ServiceOperation.Device;
using System;


namespace TorriMex.Module.MainFrame.ViewModels
{
    public class MilaNixCabinDeviceViewModel : DeviceViewModel
    {


        public MilaNixCabinDeviceViewModel(MilaNixCabinDevice dev)
            : base(dev)
        {
            if (dev.hostVersion == "0.0.0.0" && "0.0.0.0" == dev.firmwareVersion)
            {
                ToolTip = "编号：" + dev.NumInt + " 级联控制器  IP地址:" + dev.ipAddress;
            }
            else
                ToolTip = "编号：" + dev.NumInt + " 控制主机版本:" + dev.hostVersion + " 网络固件版本:" + dev.firmwareVersion + " IP地址:" + dev.ipAddress;
        }

        public override String Name
        {
            get
            {
                return device.deviceName;
            }
        }

        /// <summary>
        /// Because the base constructor reads this, the node never subscribes to status events, and
        /// its device object is never replaced after construction.
        /// </summary>
        public override bool NeedRefreshStatus => false;

        protected override void initMenuItem()
        {
            base.initMenuItem();
            MenuItems.Add(new AddMilaNixSubCabinDevice());
            MenuItems.Add(new EditMilaNixCabinDevice());
            MenuItems.Add(new DevControl());
            MenuItems.Add(new MilaNixSyncTime());
            MenuItems.Add(new MilaNixGetStatus());
            MenuItems.Add(new MilaNixGetEventList());
            MenuItems.Add(new DeleteNode());
        }
    }
}
