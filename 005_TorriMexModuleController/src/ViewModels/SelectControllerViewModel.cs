/*
 * Lets the user pick a controller by region. doLoading builds the region tree from
 * RegionManagement, with top-level regions as expanded roots, sub-regions nested recursively, and
 * a final "未添加控制器" node. Choosing a region raises SelectedRegionChangedEvent. doGetController
 * handles it by filling ControllerList through the DeviceManagement query chosen by the
 * constructor's type and extra args. The selected controller is then tagged with that region.
 */
using TorriMex.Common;
using TorriMex.Module.Controller.Events;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace TorriMex.Module.Controller.ViewModels
{
    public class SelectControllerViewModel : ChildWindowViewModelBase
    {
        private SelectDeviceType type;
        private ControllerRegion currentRegion;
        /// <summary>
        /// Extra arguments whose count and types must match the selected type; doGetController
        /// checks them.
        /// </summary>
        private Object[] Args;

        public SelectControllerViewModel(SelectDeviceType type,params object[] args):base(WindowNames.SelectController)
        {
            RegionList = new ObservableCollection<RegionTreeNode>();
            ControllerList = new ObservableCollection<DeviceBasic>();
            this.type = type;
            this.Args = args;
            EventAggregator.GetEvent<SelectedRegionChangedEvent>().Subscribe(doGetController);
        }

        RegionManagement doRegion = new RegionManagement();
        DeviceManagement doController = new DeviceManagement();
        List<ControllerRegion> list = new List<ControllerRegion>();

        protected override void doLoading()
        {
            doRegion.getAllRegion(list);

            RegionList.Clear();
            foreach (var region in list)
            {
                fillRegionRegionInfo(region);
            }
            // Added after the real regions so it always comes last; it wraps a new region that has
            // only a name set.
            RegionList.Add(new RegionTreeNode(new ControllerRegion() { regionName = "未添加控制器" }));
        }

        /// <summary>
        /// Each case checks Args before querying. For example, SelectAccessDeviceOnWithNoPrivilege
        /// needs exactly an IDType and a long, so args of (IDType, int) skip the query.
        /// SelectAccessDeviceOn and SelectAll ignore Args. With a null region no query runs, but
        /// the change is still announced.
        /// </summary>
        private void doGetController(ControllerRegion region)
        {
            currentRegion = region;
            if (region != null)
            {
                switch (type)
                {
                    case SelectDeviceType.SelectAccessDeviceOnWithNoPrivilege:
                        if (Args.Length == 2 && Args[0] is ServiceOperation.AccessSystem.IDType && Args[1] is long)
                            doController.getAccessDeviceNotHavePrivilege(ControllerList, (ServiceOperation.AccessSystem.IDType)Args[0], region.sid, (long)Args[1]);
                        break;
                    case SelectDeviceType.SelectAccessDeviceWithType:
                        if (Args.Length == 1 && Args[0] is ServiceOperation.AccessSystem.IDType)
                            doController.getAccessSsystemController(ControllerList, (ServiceOperation.AccessSystem.IDType)Args[0], region.sid);
                        break;
                    case SelectDeviceType.SelectAccessDeviceOn:
                        doController.getAccessController(ControllerList, region.sid);
                        break;
                    case SelectDeviceType.SelectAccessDeviceWithOutOneDevice:
                        if (Args.Length == 1 && Args[0] is int)
                            doController.getAccessControllerWithOutOneDevice(ControllerList, region.sid, (int)Args[0]);
                        break;
                    case SelectDeviceType.SelectAll:
                        doController.getAllController(ControllerList, region.sid);
                        break;
                }
            }
            RaisePropertyChanged("ControllerList");
        }

        /// <summary>
        /// Root-level overload: it adds the node straight to RegionList and expands it, while
        /// deeper levels go through the two-argument overload.
        /// </summary>
        private void fillRegionRegionInfo(ControllerRegion region)
        {
            RegionTreeNode ri = new RegionTreeNode(region);
            ri.IsExpanded = true;
            RegionList.Add(ri);
            foreach (ControllerRegion subRegion in region.subRegions)
            {
                fillRegionRegionInfo(subRegion, ri);
            }
        }
        public ObservableCollection<DeviceBasic> ControllerList { get; private set; }

        /// <summary>
        /// Links each child both ways, in Children on the parent and Parent on the child, and
        /// recurses through all sub-regions.
        /// </summary>
        private void fillRegionRegionInfo(ControllerRegion region, RegionTreeNode parentRegionInfo)
        {
            RegionTreeNode ri = new RegionTreeNode(region);
            parentRegionInfo.Children.Add(ri);
            ri.Parent = parentRegionInfo;
            foreach (ControllerRegion subRegion in region.subRegions)
            {
                fillRegionRegionInfo(subRegion, ri);
            }
        }
        private DeviceBasic _selectedController;

        public DeviceBasic SelectedController
        {
            get { return _selectedController; }
            set
            {
                _selectedController = value;
                // Only Device instances get the current region stamped on them; other DeviceBasic
                // types are stored as given.
                if (_selectedController is Device)
                    (_selectedController as Device).region = currentRegion;
                RaisePropertyChanged("SelectedController");
            }
        }

        public ObservableCollection<RegionTreeNode> RegionList { get; private set; }
    }
}
