/*
 * Wraps a device as a tree node whose label, tooltip, icon and expansion state come from that
 * device. When NeedRefreshStatus is true, the constructor subscribes to device status events. Each
 * event carrying this node's device sid swaps in the new device object, relabels the node, runs
 * the icon hook and asks a parent region node to recompute its status. The expanded state is
 * stored in configuration under the device sid, so it is kept between sessions.
 */
using TorriMex.Basic;
using TorriMex.Common.Menu;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Windows;
using TorriMex.ServiceOperation.Region;
using DalsaVo;
using TorriMex.Module.MainFrame.Events;
using TorriMex.Module.MainFrame.Behaviors.DragAndDrop;


namespace TorriMex.Module.MainFrame.ViewModels
{
    public abstract class DeviceViewModel : TreeViewModel, IDragable
    {
        public virtual bool NeedRefreshStatus => true;
        protected virtual bool mainDev => true;

        /// <summary>
        /// 设备实体
        /// </summary>
        public TorriMex.ServiceOperation.Device.Device device { get; private set; }
        /// <summary>
        /// 构造
        /// </summary>
        public DeviceViewModel(Device dev)
        {
            device = dev;
            // NeedRefreshStatus is virtual and is read here during construction, so an override
            // must not depend on anything the subclass constructor sets.
            if (NeedRefreshStatus)
                EventAggregator.GetEvent<DeviceCurrentStatusChangedEvent>().Subscribe(refreshStatus);
            ToolTip = "控制主机版本:" + dev.hostVersion + " 网络固件版本:" + dev.firmwareVersion+" IP地址:"+dev.ipAddress;
            _icon = "/TorriMex.Common;Component/Resources/images/devIdel_16.png";
            _imageVisible = Visibility.Visible;
        }

        public override object data
        {
            get
            {
                return device;
            }

        }

        /// <summary>
        /// A device is dragged onto a region node to move it there; the child nodes of a device
        /// (lockers, channels) are not dragged.
        /// </summary>
        public DragDropEffects GetDragEffects(object dataContext)
        {
            return mainDev ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// Empty hook called after each accepted status update; subclasses override it to change
        /// the icon for the new status.
        /// </summary>
        public virtual void refreshStatusIcon()
        {
        
        }

        private void refreshStatus(Device dev)
        {
            // Every device's status change reaches every device node, and the sid match keeps only
            // this node's device: an event for sid 7 updates only the node whose device has sid 7.
            if (device != null && device.sid == dev.sid)
            {
               
                // The node then holds the object from the event, which Name, IsExpanded and the
                // parent's updateStatus all read afterwards.
                device = dev;
                if (device.currentStatus == DeviceCurrentStatus.FAULT)
                    device.offLineTime = DateTime.Now;
                RaisePropertyChanged("Name");
                refreshStatusIcon();
                // Only a device whose new status is ALARM keeps its emergency event.
                if(dev.currentStatus != DeviceCurrentStatus.ALARM)
                {
                    dev.emergencyEvent = null;
                }
                if (Parent is RegionNodeViewModel)
                {
                    // Recorded before updateStatus runs, which clears region.emergencyDevice again
                    // if the region's new status is not EMERGENCY.
                    if (dev.haveEmergencyEvent)
                        (Parent as RegionNodeViewModel).region.emergencyDevice = dev;
                    (Parent as RegionNodeViewModel).updateStatus();
                }

            }
        }

        public override String Name
        {
            get
            {
                return device.deviceName + " - " + EnumToString.GetName(device.currentStatus);
            }
        }

        public sealed override bool IsExpanded
        {
            get
            {
                // The key is system/regionTree/controller/controller<sid>, for example
                // controller12 for sid 12; the setter stores "True" or "False", which
                // Boolean.Parse reads back, and any other stored text makes Parse throw.
                return Boolean.Parse(Configuration.getValue(new string[] { "system", "regionTree", "controller", "controller" + device.sid.ToString() }));
            }
            set
            {
                Configuration.setValue(value.ToString(), new string[] { "system", "regionTree", "controller", "controller" + device.sid.ToString() });
                RaisePropertyChanged("IsExpanded");
            }
        }


    }
}
