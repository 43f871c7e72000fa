/*
 * Base for locker nodes, which hang under a device node. Hiding the image and status, and clearing
 * the tooltip, leaves only a plain name. Locker nodes cannot be dragged, and their menus offer
 * only region and device control.
 */
using TorriMex.Basic;
using TorriMex.Common.Menu;
using TorriMex.Module.User;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using System.Windows;
using DalsaVo;
using TorriMex.Module.MainFrame.Events;
using System.Windows.Threading;



namespace TorriMex.Module.MainFrame.ViewModels
{
    public abstract class LockerViewModel : AccessDeviceViewModel
    {
        public LockerViewModel(AccessDevice dev)
            : base(dev)
        {
            ImageVisible = Visibility.Collapsed;
            _toolTip = null;
            StatusVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Makes DeviceViewModel.GetDragEffects return None, so a locker never starts a drag.
        /// </summary>
        protected override bool mainDev
        {
            get { return false; }
        }

        /// <summary>
        /// The base menu is not called here, so the menu holds only the items added below.
        /// </summary>
        protected override void initMenuItem()
        {
            this.MenuItems.Add(new AddRootRegion());
            // The device-control item appears only while UserVerify.Instance.Visible is true.
            if (TorriMex.Module.User.UserVerify.Instance.Visible) this.MenuItems.Add(new DevControl());

        }
    }
}
