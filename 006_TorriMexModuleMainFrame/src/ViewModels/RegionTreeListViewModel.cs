/*
 * Builds and maintains the region tree shown in the main frame, driven by network responses that
 * arrive through the GetNetWorkData event and are handled one at a time under a private lock. A
 * tree response rebuilds the whole tree on the UI thread: regions are nested recursively, then
 * each device is placed under the region node whose sid matches its region's sid, and unmatched
 * devices are gathered under an undefined-region node added last. A delete response removes a
 * device from that undefined group, and an access channel heartbeat marks matching tunnel nodes
 * and their device online. A search command hides every node and lets each root reveal matches,
 * and a selection command republishes the chosen node.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.Events;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.Module.MainFrame.Events;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading;
using System.Windows;

namespace TorriMex.Module.MainFrame.ViewModels
{
    //TreeView之数据初始化逻辑类
    public class RegionTreeListViewModel : ViewModelBase
    {
        private string _searchText = string.Empty;
        /// <summary>
        /// The caption doubles as the search state: "查询" means the tree is unfiltered and the next
        /// click searches; any other caption means a filter is active and the next click clears it.
        /// </summary>
        private string _searchButtonText = "查询";
        private DelegateCommand _searchCommand;

        public String SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        public String SearchButtonText
        {
            get { return _searchButtonText; }
            set
            {
                _searchButtonText = value;
                RaisePropertyChanged("SearchButtonText");
            }
        }

        public DelegateCommand SearchCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                if (_searchCommand == null)
                {
                    _searchCommand = new DelegateCommand(doSearch);
                }
                return _searchCommand;
            }
        }

        private void doSearch()
        {
            // Blank or whitespace search text with the "查询" caption does nothing at all, not even
            // a caption change.
            if (_searchButtonText.Equals("查询"))
            {
                if (!string.IsNullOrWhiteSpace(_searchText))
                {
                    SearchButtonText = "显示所有";
                    // All roots are collapsed in a separate first pass, before any root's doSearch
                    // runs, so a later root's collapse cannot hide nodes an earlier root's search
                    // has already revealed.
                    foreach (TreeViewModel node in TreeViewList)
                    {
                        node.updateAndChildRen(Visibility.Collapsed);
                    }
                    foreach (TreeViewModel node in TreeViewList)
                    {
                        node.doSearch(_searchText);
                    }
                }
            }
            else
            {
                SearchButtonText = "查询";
                // Set through the property, not the field, so the bound text box is notified and
                // empties.
                SearchText = "";
                foreach (TreeViewModel node in TreeViewList)
                {
                    node.updateAndChildRen(Visibility.Visible);
                }
            }
        }

        private DelegateCommand<TreeViewModel> _selectedItemChangedCommand;

        /// <summary>
        /// Tells the tool bar, the alarm tiles and the map which node the user selected.
        /// </summary>
        public DelegateCommand<TreeViewModel> SelectedItemChangedCommand
        {
            get
            {
                if (_selectedItemChangedCommand == null)
                    _selectedItemChangedCommand = new DelegateCommand<TreeViewModel>(node =>
                    {
                        // A null argument, such as a cleared selection, is not published, so
                        // subscribers never receive null from this command.
                        if (node != null)
                            EventAggregator.GetEvent<TreeViewSelectedItemChangedEvent>().Publish(node);
                    });
                return _selectedItemChangedCommand;
            }
        }

        /// <summary>
        /// Set by ListenAllEvent through refreshListenAll; when true, a tree rebuild does not try
        /// to restore the previous selection.
        /// </summary>
        private bool listenAll = false;

        /// <summary>
        /// Only backgroundTreeData takes this lock.
        /// </summary>
        private object _lockOjb = new object();

        /// <summary>
        /// Converts the "dev" table of a tree response into the device list.
        /// </summary>
        private DeviceManagement doController = new DeviceManagement();

        /// <summary>
        /// Fills the region list from the "SUB" table of a tree response.
        /// </summary>
        private RegionManagement doRegion = new RegionManagement();

        /// <summary>
        /// Stays null until testTimer is called, which creates it once.
        /// </summary>
        private Timer timer = null;
        public RegionTreeListViewModel()
        {
            // Subscriptions are made in the constructor, so tree data and listen-all changes are
            // received for the life of this view model.
            EventAggregator.GetEvent<GetNetWorkData>().Subscribe(this.backgroundTreeData);

            EventAggregator.GetEvent<ListenAllEvent>().Subscribe(this.refreshListenAll);

            // TreeViewList is created once here and afterwards only cleared and refilled, so the
            // view keeps bound to the same collection instance.
            this.TreeViewList = new ObservableCollection<TreeViewModel>();
            this.regionList = new List<ControllerRegion>();
            this.controllerList = new List<Device>();
        }

        public void refreshListenAll(bool listenAll)
        {
            this.listenAll = listenAll;
        }


        /// <summary>
        /// regionList is handed to getBackgroundRegion as an argument on each tree response,
        /// whereas controllerList is replaced by the value getBackgroundDevices returns.
        /// </summary>
        private List<ControllerRegion> regionList;
        private List<Device> controllerList;

        /// <summary>
        /// Runs under _lockOjb, so messages are handled one at a time; the tree rebuild and
        /// deletion both wait for the UI thread while the lock is held.
        /// </summary>
        public void backgroundTreeData(SysaNiaMessageData data)
        {
            lock (this._lockOjb)
            {
                // Messages with a null payload are ignored whatever their type.
                if (data.desData != null)
                {
                    if (data.type == SysaniaMessageType.TYPE_Respond_GetTree)//获取区域树
                    {
                        // The payload is cast with as, and the region and device rows are read
                        // from the tables named "SUB" and "dev".
                        DataSet subTree = data.desData as DataSet;

                        doRegion.getBackgroundRegion(this.regionList, subTree.Tables["SUB"]);
                        this.controllerList = doController.getBackgroundDevices(subTree.Tables["dev"]);

                        // The rebuild is dispatched to the UI thread because it edits TreeViewList
                        // and node children, which the view is bound to.
                        InvokeWaitOnUIDispatcher(loadRegionTree);
                    }
                    else if (data.type == SysaniaMessageType.TYPE_Respond_DeleteDevice)//删除设备
                    {
                        // The payload is unboxed to an int; zero or negative values are ignored,
                        // so a payload of 0 removes nothing.
                        int di = (int)data.desData;
                        if (di > 0)
                        {
                            // Wrapped in delegateDeleteDevice so the dispatcher call can pass di
                            // along with the method.
                            InvokeWaitOnUIDispatcher(new delegateDeleteDevice(deleteDevice), di);
                        }
                    }
                    else if (data.type == SysaniaMessageType.TYPE_Respond_ADD)//新增设备
                    {
                    }
                    else
                    {
                        // Only channel status messages are processed further; any other message
                        // type falls through with no effect.
                        if (data.type == SysaniaMessageType.TYPE_CTL_GUN_DEMO)//通道状态
                        {
                            if (data.veriSysaniaServerMsgParams())
                            {
                                // Messages that pass validation but carry a model type other than
                                // 2 are dropped without logging.
                                if (data.popupEventModelType == 2)//门禁
                                {
                                    Logger.Debug(string.Format("接收到门禁通道心跳状态 设备sid： {0} 通道索引：{1} 通道ID：{2}", data.devSid, data.tunnelIndex, data.tunnelID));
                                    SysaniaServerMsgHandler(data);
                                }
                            }
                            else
                            {
                                // A message that fails validation is not applied; only its raw
                                // payload is logged.
                                Logger.Debug(data.desData);
                            }
                        }
                    }
                }
            }
        }

        private delegate void delegateDeleteDevice(int di);

        /// <summary>
        /// 删除设备界面消息响应
        /// </summary>
        /// <param name="di"></param>
        private void deleteDevice(int di)
        {
            // Only direct children of the undefined-region node are searched, so a device already
            // filed under a real region is never removed here; with no undefined node, or no
            // device whose sid equals di, nothing changes.
            if (undefinedRegionInfo != null)
            {
                TreeViewModel node = null;

                foreach (TreeViewModel device in undefinedRegionInfo.Children)
                {
                    if (device is DeviceViewModel)//这个设备必定是控制器设备
                    {
                        if (((device as DeviceViewModel).device as obj).sid == di)
                        {
                            node = device;
                            break;
                        }
                    }
                }
                // The node is removed after the loop ends, because changing Children while foreach
                // enumerates it would throw.
                if (node != null)
                    undefinedRegionInfo.Children.Remove(node);
            }
        }

        //地区树
        public ObservableCollection<TreeViewModel> TreeViewList { get; private set; }

        /// <summary>
        /// Groups devices that have no region or whose region matches no node; reset to null on
        /// every rebuild and created again only when needed.
        /// </summary>
        private TreeViewModel undefinedRegionInfo;

        /// <summary>
        /// Depth-first, pre-order search of parent's descendants that returns the first node with
        /// IsSelected set, or null when none is.
        /// </summary>
        private TreeViewModel isSelected(TreeViewModel parent)
        {
            TreeViewModel seleteNode = null;
            foreach (TreeViewModel node in parent.Children)
            {
                if (node.IsSelected)
                {
                    seleteNode = node;
                    break;
                }

                if (node.Children.Count > 0)
                {
                    seleteNode = isSelected(node);
                    if (seleteNode != null)
                        return seleteNode;
                }
            }
            return seleteNode;
        }

        //当前选择的节点
        public TreeViewModel SelectedItem
        {
            get
            {
                // Recomputed on every read by walking the roots in order, checking each root
                // before its subtree; returns null when nothing is selected.
                TreeViewModel seleteNode = null;
                foreach (TreeViewModel node in this.TreeViewList)
                {
                    if (node.IsSelected)
                    {
                        seleteNode = node;
                        break;
                    }

                    if (node.Children.Count > 0)
                    {
                        seleteNode = isSelected(node);
                        if (seleteNode != null)
                            return seleteNode;
                    }
                }
                return seleteNode;
            }
        }

        private void setSelectedItem(TreeViewModel des, TreeViewModel src)
        {
            // Nodes are compared by reference, so only the exact object des can be marked, never
            // an equal-looking copy.
            foreach (TreeViewModel node in src.Children)
            {
                if (node == des)
                {
                    node.IsSelected = true;
                    break;
                }
                if (node.Children.Count > 0)
                {
                    setSelectedItem(des, node);
                }
            }
        }

        private void setSelectedItem(TreeViewModel des)
        {
            // A null target returns at once, which is the case when nothing was selected before a
            // rebuild.
            if (des == null)
                return;

            foreach (TreeViewModel node in this.TreeViewList)
            {
                if (node == des)
                {
                    node.IsSelected = true;
                    break;
                }

                if (node.Children.Count > 0)
                {
                    setSelectedItem(des, node);
                }
            }
        }

        private void doMonitor(object obj)
        {
        }

        private void loadRegionTree()
        {
            TreeViewModel lastSelectedItem = null;
            // The selection is read before Clear, since after that the old nodes are no longer in
            // the tree and SelectedItem could not find them.
            if (SelectedItem != null)
                lastSelectedItem = SelectedItem;

            TreeViewList.Clear();
            // Reset so devices from the previous response are not carried into the new undefined
            // group.
            undefinedRegionInfo = null;

            foreach (ControllerRegion region in regionList)
            {
                fillRegionInfo(region);
            }

            // Devices are placed only after every region node exists, because fillControllerInfo
            // searches TreeViewList for the region nodes.
            foreach (Device device in controllerList)
            {
                fillControllerInfo(device);
            }

            // Added after all regions so the undefined group always appears as the last root.
            if (undefinedRegionInfo != null)
                TreeViewList.Add(undefinedRegionInfo);

            // Example: a response with no regions and no devices leaves TreeViewList empty, so an
            // empty undefined-region node is created and shown; with devices but no regions the
            // undefined node was already added and the count is 1.
            if (TreeViewList.Count == 0)
            {
                getUndefinedRegionInfo();
                TreeViewList.Add(undefinedRegionInfo);
            }

            // The node saved before the rebuild is looked up by reference in the new tree and
            // marked selected only if that exact object is found.
            if (!this.listenAll)
                setSelectedItem(lastSelectedItem);

            // Published with a null payload, as a signal that the tree has been rebuilt.
            this.EventAggregator.GetEvent<RegionTreeGetEventStatusEvent>().Publish(null);
        }

        /// <summary>
        /// 迭代填充控制器设备区域信息
        /// </summary>
        private void fillRegionInfo(ControllerRegion region)
        {
            // Each entry of regionList becomes a root node, and its subRegions are nested beneath
            // it recursively.
            TreeViewModel regionInfo = getNewRegionInfo(region);
            TreeViewList.Add(regionInfo);
            foreach (ControllerRegion regionChild in region.subRegions)
            {
                fillRegionInfo(regionChild, regionInfo);
            }
        }

        /// <summary>
        /// 迭代填充控制器设备区域信息
        /// </summary>
        private void fillRegionInfo(ControllerRegion region, TreeViewModel parentRegionInfo)
        {
            TreeViewModel regionInfo = getNewRegionInfo(region);
            parentRegionInfo.Children.Add(regionInfo);
            // Parent is set on each child so later code, such as tunnel handling, can walk from a
            // node up to its parent.
            regionInfo.Parent = parentRegionInfo;
            foreach (ControllerRegion regionChild in region.subRegions)
            {
                fillRegionInfo(regionChild, regionInfo);
            }
        }

        private TreeViewModel getNewRegionInfo(ControllerRegion region)
        {
            return new RegionNodeViewModel(region);
        }

        private DeviceViewModel getNewDeviceInfo(Device info)
        {
            // The view model is chosen by device type; a cabin is also recognised by its runtime
            // type, and any other device type yields null.
            DeviceViewModel deviceInfo = null;
            if (info.deviceType == DeviceType.DEV_Access)
            {
                AccessDevice device = info as AccessDevice;
                AccessDeviceViewModel nodeDevice = new AccessDeviceViewModel(device);
                deviceInfo = nodeDevice;
                // Access devices get extra child nodes for their lock and tailgate features.
                addNewAcessControllerRegionInfo(device, nodeDevice);
                device = null;
                nodeDevice = null;
            }
            else if (info.deviceType == DeviceType.DEV_Cabin
                || info is CabinDevice)
            {
                CabinDevice device = info as CabinDevice;
                deviceInfo = new CabinDeviceViewModel(device);
                device = null;
            }
            else if (info.deviceType == DeviceType.DEV_NewAccess)
            {
                NewAccessDevice device = info as NewAccessDevice;
                NewAccessDeviceViewModel nodeDevice = new NewAccessDeviceViewModel(device);
                deviceInfo = nodeDevice;
                // New access devices get one child node per tunnel.
                addNewAccessControllerRegionInfo(device, nodeDevice);
                device = null;
                nodeDevice = null;
            }
            else if (info.deviceType == DeviceType.DEV_MilaNixCabin)
            {
                MilaNixCabinDevice device = info as MilaNixCabinDevice;
                deviceInfo = new MilaNixCabinDeviceViewModel(device);
                device = null;
            }

            return deviceInfo;
        }

        private void addNewAccessControllerRegionInfo(NewAccessDevice dev, TreeViewModel parent)
        {
            // One TunnelNodeViewModel is added per tunnelList entry, in list order, each linked
            // back to the device node.
            foreach (AccessTunnel childNode in dev.tunnelList)
            {
                TunnelNodeViewModel nodeTunnelNode = new TunnelNodeViewModel(childNode);
                parent.Children.Add(nodeTunnelNode);
                nodeTunnelNode.Parent = parent;
            }
        }

        #region 门禁

        private void addNewAcessControllerRegionInfo(AccessDevice info, TreeViewModel parentRegionInfo)
        {
            // Up to five child nodes are added, one per enabled feature. Example: CashLocker and
            // SmartIC true with a non-zero tailgateType gives three children in the order cash
            // locker, IC locker, tailgate.
            if (info.CashLocker)
            {
                TreeViewModel devChildViewModel = new CashLockerViewModel(info);
                parentRegionInfo.Children.Add(devChildViewModel);
                devChildViewModel.Parent = parentRegionInfo;
            }
            if (info.SmartLocker)
            {
                TreeViewModel devChildViewModel = new SmartLockerViewModel(info);
                parentRegionInfo.Children.Add(devChildViewModel);
                devChildViewModel.Parent = parentRegionInfo;
            }
            if (info.SmartIC)
            {
                TreeViewModel devChildViewModel = new ICSmartLockerViewModel(info);
                parentRegionInfo.Children.Add(devChildViewModel);
                devChildViewModel.Parent = parentRegionInfo;
            }

            // Any of the four JLM flags yields a single JLM node, not one per flag.
            if ((info.JLMLockerA || info.JLMLockerB || info.JLMLockerC || info.JLMLockerD))
            {
                TreeViewModel devChildViewModel = new JLMLockerViewModel(info);
                parentRegionInfo.Children.Add(devChildViewModel);
                devChildViewModel.Parent = parentRegionInfo;
            }
            // A tailgateType whose byte value is zero means no tailgate node is added.
            if ((byte)info.tailgateType != 0)
            {
                TreeViewModel devChildViewModel = new TailSystemViewModel(info);
                parentRegionInfo.Children.Add(devChildViewModel);
                devChildViewModel.Parent = parentRegionInfo;
            }
        }

        #endregion 门禁

        /// <summary>
        /// 迭代填充控制器信息
        /// </summary>
        private void fillControllerInfo(Device info)
        {
            // The device node is built first and then placed: under the region node whose sid
            // equals the device's region sid, or in the undefined group when the device has no
            // region or no region node matches.
            DeviceViewModel deviceInfo = getNewDeviceInfo(info);

            if (info.region != null)
            {
                RegionNodeViewModel parentRegionInfo = null;
                foreach (TreeViewModel item in TreeViewList)
                {
                    if (item is RegionNodeViewModel)
                    {
                        RegionNodeViewModel node = item as RegionNodeViewModel;
                        ControllerRegion regionInfo = node.region;
                        // Region nodes with no region object are skipped together with their whole
                        // subtree.
                        if (regionInfo != null)
                        {
                            // Regions are matched by sid only, so a root is checked before any of
                            // its descendants.
                            if (regionInfo.sid == info.region.sid)
                            {
                                parentRegionInfo = node;
                                break;
                            }
                            if (item.Children.Count > 0)
                            {
                                parentRegionInfo = fillControllerRegionInfo(info.region, node);
                                if (parentRegionInfo != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                if (parentRegionInfo != null)
                {
                    parentRegionInfo.Children.Add(deviceInfo);
                    deviceInfo.Parent = parentRegionInfo;
                    // The device is pointed at the tree node's region object, so it shares the
                    // ControllerRegion instance the tree shows.
                    info.region = parentRegionInfo.region;
                }
                else
                {
                    unDefinedRegionInfoAddSubRegionInfo(deviceInfo);
                }
            }
            else
            {
                unDefinedRegionInfoAddSubRegionInfo(deviceInfo);
            }
        }

        /// <summary>
        /// 迭代填充控制器所在区域信息
        /// </summary>
        private RegionNodeViewModel fillControllerRegionInfo(ControllerRegion info, RegionNodeViewModel parentRegionInfo)
        {
            // Depth-first search below parentRegionInfo for the region node with info's sid; a
            // child's subtree is searched only if the child itself does not match, and null is
            // returned when nothing matches.
            RegionNodeViewModel parent = null;
            foreach (TreeViewModel item in parentRegionInfo.Children)
            {
                if (item is RegionNodeViewModel)
                {
                    RegionNodeViewModel node = item as RegionNodeViewModel;
                    ControllerRegion regionInfo = node.region;
                    if (regionInfo.sid == info.sid)
                    {
                        parent = node;
                        break;
                    }
                    else if (item.Children.Count > 0)
                        parent = fillControllerRegionInfo(info, node);
                    if (parent != null)
                    {
                        break;
                    }
                }
            }
            return parent;
        }

        //重新得到服务器未定义区域目录结构

        private void getUndefinedRegionInfo()
        {
            // A new node replaces any existing one but is not added to the tree here; callers add
            // it to TreeViewList.
            undefinedRegionInfo = new UndefinedRegionNodeViewModel();
        }

        //为服务器未定义的区域目录添加相应的设备目录

        private void unDefinedRegionInfoAddSubRegionInfo(DeviceViewModel node)
        {
            // The undefined group is created lazily, on the first device that cannot be placed.
            if (undefinedRegionInfo == null)
                getUndefinedRegionInfo();

            Device device1 = node.device;
            // Example: a device whose region sid is 7 with no region node 7 is given a new
            // ControllerRegion with sid 0 through updateRegion; a device whose region is null
            // keeps null.
            if (device1.region != null)
            {
                ControllerRegion childRegion = new ControllerRegion();
                childRegion.sid = 0;
                device1.updateRegion(childRegion);
            }

            undefinedRegionInfo.Children.Add(node);
            node.Parent = undefinedRegionInfo;
        }

        #region 监听AlandServer-move(同步客户端设备状态)

        private void SysaniaServerMsgHandler(SysaNiaMessageData msgData)
        {
            // All four fields must be non-blank before anything is updated, even though tunnel
            // matching below uses only devDi and tunnelID.
            if (msgData == null || string.IsNullOrWhiteSpace(msgData.devDi) || string.IsNullOrWhiteSpace(msgData.tunnelID)
                || string.IsNullOrWhiteSpace(msgData.tunnelIndex) || string.IsNullOrWhiteSpace(msgData.devSid))
            {
                Logger.Info("设备同步状态时 设备信息是空的");
                return;
            }

            foreach (TreeViewModel parentNode in TreeViewList)
            {
                recursionTunnelNodeHandler(parentNode, msgData);
            }
        }

        public void testTimer()
        {
            if (timer == null)
            {
                // System.Threading.Timer runs this callback on a thread-pool thread, first after
                // 10000 ms and then every 10000 ms. It visits only new access devices that are
                // direct children of root region nodes, marks each online and flips its status
                // between Fortify and WithDraw, then refreshes its name and icon.
                timer = new Timer((obj) =>
                {
                    foreach (TreeViewModel parentNode in TreeViewList)
                    {
                        if (parentNode is RegionNodeViewModel)
                        {
                            RegionNodeViewModel regionNodeViewModel = ((RegionNodeViewModel)parentNode);
                            if (regionNodeViewModel.Children != null && regionNodeViewModel.Children.Count > 0)
                            {
                                foreach (TreeViewModel region_childrenDev in regionNodeViewModel.Children)
                                {
                                    if (region_childrenDev is NewAccessDeviceViewModel)
                                    {
                                        NewAccessDeviceViewModel vm = (NewAccessDeviceViewModel)region_childrenDev;
                                        vm.device.IsOnline = true;
                                        vm.device.currentStatus = (vm.device.currentStatus == DeviceCurrentStatus.Fortify ? DeviceCurrentStatus.WithDraw : DeviceCurrentStatus.Fortify);

                                        region_childrenDev.refreshName();
                                        vm.refreshStatusIcon();
                                    }
                                }
                            }
                        }
                    }
                }, null, 10000, 10000);
            }
        }

        private void recursionTunnelNodeHandler(TreeViewModel nodeViewModel, SysaNiaMessageData msgData)
        {
            // Dispatches on node type: region, undefined-region and new access device nodes
            // forward the message to every child, and tunnel nodes are tested for a match. Any
            // other node type is not descended into, so tunnels are reached only through a new
            // access device node.
            if (nodeViewModel is RegionNodeViewModel)
            {
                RegionNodeViewModel regionNodeViewModel = ((RegionNodeViewModel)nodeViewModel);
                if (regionNodeViewModel.Children != null && regionNodeViewModel.Children.Count > 0)
                {
                    foreach (TreeViewModel region_childrenDev in regionNodeViewModel.Children)
                    {
                        recursionTunnelNodeHandler(region_childrenDev, msgData);
                    }
                }
            }
            else if (nodeViewModel is TunnelNodeViewModel)
            {
                TunnelNodeViewModel tunnelNodeViewModel = ((TunnelNodeViewModel)nodeViewModel);
                // Matching compares strings. Example: devDi "12" and tunnelID "3" match a tunnel
                // node whose device sid is 12 and whose tunnel id is 3. The walk does not stop at
                // a match, so every matching tunnel node is updated.
                if (tunnelNodeViewModel.device.sid.ToString() == msgData.devDi && tunnelNodeViewModel.tunnel.id.ToString() == msgData.tunnelID)//设备sid和通道 都相等的情况
                {
                    tunnelNodeViewModel.device.IsOnline = true;
                    tunnelNodeViewModel.device.currentStatus = DeviceCurrentStatus.Fortify;
                    tunnelNodeViewModel.tunnel.onLine = 0x01;
                    // The tunnel node is refreshed first, then its parent, because the parent's
                    // name is refreshed after the tunnel and device state has changed.
                    nodeViewModel.refreshName();//更新子节点自己的状态
                    nodeViewModel.Parent.refreshName();
                    if (nodeViewModel.Parent is NewAccessDeviceViewModel)
                    {
                        NewAccessDeviceViewModel newAccessVM = (NewAccessDeviceViewModel)nodeViewModel.Parent;
                        Logger.Debug("recursionTunnelNodeHandler : 刷新设备区域树图标");
                        newAccessVM.refreshStatusIcon();//更新父节点状态
                    }
                }
            }
            else if (nodeViewModel is NewAccessDeviceViewModel)
            {
                NewAccessDeviceViewModel newAccess_devChildrenNode = (NewAccessDeviceViewModel)nodeViewModel;
                if (newAccess_devChildrenNode.Children != null && newAccess_devChildrenNode.Children.Count > 0)
                {
                    foreach (TreeViewModel cardevkngNode in newAccess_devChildrenNode.Children) //通道节点
                    {
                        recursionTunnelNodeHandler(cardevkngNode, msgData);
                    }
                }
            }
            else if (nodeViewModel is UndefinedRegionNodeViewModel)
            {
                UndefinedRegionNodeViewModel UnDef_UndefinedRegionNode = (UndefinedRegionNodeViewModel)nodeViewModel;
                if (UnDef_UndefinedRegionNode.Children != null && UnDef_UndefinedRegionNode.Children.Count > 0)
                {
                    foreach (TreeViewModel UnDef_childrenNode in UnDef_UndefinedRegionNode.Children)
                    {
                        recursionTunnelNodeHandler(UnDef_childrenNode, msgData);
                    }
                }
            }
        }

        #endregion 监听AlandServer-move(同步客户端设备状态)
    }
}
