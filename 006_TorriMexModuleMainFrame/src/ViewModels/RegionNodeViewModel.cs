/*
 * Represents a controller region in the tree, with a context menu, drag and drop, and a status
 * rolled up from its direct children. A region accepts a dropped device, or a dropped region that
 * is neither itself nor one of its ancestors. A drop only saves the new parent through the dragged
 * device or region object. Device nodes call updateStatus, which recomputes this region and then
 * climbs the tree through updateParentRegionStatus. The climb stops at the first level whose
 * status does not change. The expanded state is stored per region sid.
 */
using TorriMex.Basic;
using TorriMex.Common.Menu;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Events;
using System;
using TorriMex.Module.MainFrame.Events;
using System.Windows;
using DalsaVo;
using Microsoft.Practices.Prism;
using TorriMex.ServiceOperation;
using TorriMex.Module.MainFrame.Behaviors.DragAndDrop;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class RegionNodeViewModel : TreeViewModel, IDragable, IDropable
    {
        public String status = "";
        public ControllerRegion region { get; protected set; }
        public RegionNodeViewModel(ControllerRegion region)
            : base()
        {
            _icon = "/TorriMex.Common;Component/Resources/images/regionNormal_16.png";
            this.region = region;
            _imageVisible = Visibility.Visible;
        }
        public override object data
        {
            get
            {
                return region;
            }
        }
        public override String Name
        {
            get
            {
                // Example: region "Hall" in FAULT shows as Hall(<FAULT display name>), while a
                // NORMAL region shows only "Hall".
                if (region.CurrentStatus != RegionCurrentStatus.NORMAL)
                    return String.Format("{0}({1})", region.regionName, EnumToString.GetName(region.CurrentStatus));
                else
                    return region.regionName;
            }
        }
        protected override void initMenuItem()
        {
            base.initMenuItem();
            MenuItems.Add(new ChangeRegionMap());
            MenuItems.Add(new AddSubRegion());
            MenuItems.Add(new Rename());
            MenuItems.Add(new DeleteNode());
            MenuItems.Add(new BurningVoice());
            MenuItems.Add(new BurningNewVoice());
            MenuItems.Add(new UpgradeFireware());
            MenuItems.Add(new LedSetting());
            MenuItems.Add(new AddHYCabinDevice());
            MenuItems.Add(new AddMilaNixCabinDevice());
        }

        /// <summary>
        /// Any region node may start a drag; the target's GetDropEffects decides whether it can
        /// land.
        /// </summary>
        public DragDropEffects GetDragEffects(object dataContext)
        {
            return DragDropEffects.Move;
        }

        /// <summary>
        /// Takes a device node, or a region node other than this one and the regions above it.
        /// </summary>
        public DragDropEffects GetDropEffects(object srcData, object desData)
        {
            if (srcData is DeviceViewModel)
                return DragDropEffects.Move;
            if (srcData is RegionNodeViewModel)
            {
                // The walk starts at this node and follows Parent up to the root. If the dragged
                // region R is dropped on its own child C, the walk visits C and then R, finds R
                // and refuses; dropping R on itself is refused at the first step.
                for (TreeViewModel node = this; node != null; node = node.Parent)
                    if (node == srcData)
                        return DragDropEffects.None;
                return DragDropEffects.Move;
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// Saves the dropped device's region or the dropped region's parent; the server then
        /// sends the new tree.
        /// </summary>
        public void Drop(object srcData, object desData)
        {
            // Neither branch moves the tree nodes here, and any other source type is ignored.
            if (srcData is DeviceViewModel)
                (srcData as DeviceViewModel).device.updateRegion(region);
            else if (srcData is RegionNodeViewModel)
                (srcData as RegionNodeViewModel).region.updateRegionParent(region);
        }

        public override bool IsExpanded
        {
            get
            {
                // Same scheme as the device nodes, but keyed system/regionTree/region/region<sid>,
                // and it throws the same way on stored text that is not a boolean.
                return Boolean.Parse(Configuration.getValue(new string[] { "system", "regionTree", "region", "region" + region.sid.ToString() }));
            }
            set
            {
                Configuration.setValue(value.ToString(), new string[] { "system", "regionTree", "region", "region" + region.sid.ToString() });
                RaisePropertyChanged("IsExpanded");
            }
        }

        public void updateStatus()
        {
            Boolean havaEmergency = false;
            Boolean haveFault = false;
            // The status stays DEFAULT when no direct child is in alarm, emergency, fault or
            // self-check.
            RegionCurrentStatus newStatus = RegionCurrentStatus.DEFAULT;
            // Only direct children are checked; deeper levels count through each subregion's own
            // CurrentStatus, which this method keeps up to date as it climbs.
            foreach (TreeViewModel i in Children)
            {
                if (i is DeviceViewModel)
                {
                    Device dev = (i as DeviceViewModel).device;
                    // A device's alarm is read from RealCurrentStatus, but its fault from
                    // currentStatus. The first alarm or emergency ends the scan, since nothing
                    // outranks it. Example: children [device FAULT, region NORMAL, device ALARM]
                    // set haveFault, then break at ALARM, giving EMERGENCY.
                    if (dev.RealCurrentStatus == DeviceCurrentStatus.ALARM)
                    {
                        havaEmergency = true;
                        break;
                    }
                    else if (dev.currentStatus == DeviceCurrentStatus.FAULT || dev.currentStatus == DeviceCurrentStatus.SELFCHECK)
                    {
                        haveFault = true;
                    }
                }
                if (i is RegionNodeViewModel)
                {
                    ControllerRegion rg = (i as RegionNodeViewModel).region;
                    if (rg.CurrentStatus == RegionCurrentStatus.EMERGENCY)
                    {
                        havaEmergency = true;
                        break;
                    }
                    else if (rg.CurrentStatus == RegionCurrentStatus.FAULT)
                    {
                        haveFault = true;
                    }
                }
            }
            if (havaEmergency)
            {
                newStatus = RegionCurrentStatus.EMERGENCY;
            }
            else if (haveFault)
            {
                newStatus = RegionCurrentStatus.FAULT;
            }

            // If the status is unchanged, nothing is published and no parent is visited, which
            // ends the upward chain.
            if (region.CurrentStatus != newStatus)
            {
                // The device that DeviceViewModel.refreshStatus stored is kept only while the
                // region stays EMERGENCY.
                if (newStatus != RegionCurrentStatus.EMERGENCY)
                {
                    region.emergencyDevice = null;
                }

                region.CurrentStatus = newStatus;
                RaisePropertyChanged("Name");
                // Published only on an actual change, so listeners see one event per region whose
                // status moved.
                EventAggregator.GetEvent<RefreshRegionStatus>().Publish(region);
                // The parent recounts its own direct children, which now include this region's new
                // status.
                if (Parent is RegionNodeViewModel)
                {
                    (Parent as RegionNodeViewModel).updateParentRegionStatus();
                }
                
            }
        }

        /// <summary>
        /// Same roll-up as updateStatus, run when a subregion's status changes; devices attached
        /// directly to this region are counted as well.
        /// </summary>
        public void updateParentRegionStatus()
        {
            Boolean havaEmergency = false;
            Boolean haveFault = false;
            RegionCurrentStatus newStatus = RegionCurrentStatus.DEFAULT;
            foreach (TreeViewModel i in Children)
            {
                if (i is DeviceViewModel)
                {
                    Device dev = (i as DeviceViewModel).device;
                    if (dev.RealCurrentStatus == DeviceCurrentStatus.ALARM)
                    {
                        havaEmergency = true;
                        break;
                    }
                    else if (dev.currentStatus == DeviceCurrentStatus.FAULT || dev.currentStatus == DeviceCurrentStatus.SELFCHECK)
                    {
                        haveFault = true;
                    }
                }
                if (i is RegionNodeViewModel)
                {
                    ControllerRegion rg = (i as RegionNodeViewModel).region;
                    if (rg.CurrentStatus == RegionCurrentStatus.EMERGENCY)
                    {
                        havaEmergency = true;
                        break;
                    }
                    else if (rg.CurrentStatus == RegionCurrentStatus.FAULT)
                    {
                        haveFault = true;
                    }
                }
            }
            if (havaEmergency)
            {
                newStatus = RegionCurrentStatus.EMERGENCY;
            }
            else if (haveFault)
            {
                newStatus = RegionCurrentStatus.FAULT;
            }

            // Unlike updateStatus, this path does not touch region.emergencyDevice when the new
            // status is not EMERGENCY.
            if (region.CurrentStatus != newStatus)
            {
                region.CurrentStatus = newStatus;
                RaisePropertyChanged("Name");
                EventAggregator.GetEvent<RefreshRegionStatus>().Publish(region);
                // The recursion stops at the root, where Parent is not a region node, or at the
                // first ancestor whose status does not change.
                if (Parent is RegionNodeViewModel)
                {
                    (Parent as RegionNodeViewModel).updateParentRegionStatus();
                }
            }


        }

       
    }
}
