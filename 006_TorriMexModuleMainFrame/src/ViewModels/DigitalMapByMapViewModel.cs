/*
 * Shows controller regions as markers on a GMap control and keeps the map positioned on the region
 * chosen elsewhere. Region data arrives through the GetNetWorkData event into regionList, keyed by
 * sid. refreshRegion then rebuilds the markers on the UI dispatcher; it does nothing until
 * InitCommand has supplied the map control. Tree selection and region-status events move the view
 * through updateCurrentRegion, and a status refresh showing an emergency selects that region. A
 * marker's locate command moves it to the point last right-clicked on the map and saves the new
 * latitude, longitude and zoom on the region.
 */
using TorriMex.Basic;
using TorriMex.Module.MainFrame.Events;
using TorriMex.Module.MainFrame.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class DigitalMapByMapViewModel : Common.ViewModelBase
    {
        /// <summary>
        /// 主控件
        /// </summary>
        private GMap.NET.WindowsPresentation.GMapControl MainMap = null;
        /// <summary>
        /// doRegion turns the SUB table into ControllerRegion entries. regionList caches them by
        /// sid, and markers are built from its values.
        /// </summary>
        private ServiceOperation.Region.RegionManagement doRegion = new ServiceOperation.Region.RegionManagement();
        private Dictionary<int, ServiceOperation.Region.ControllerRegion> regionList = new Dictionary<int, ServiceOperation.Region.ControllerRegion>();
        public DigitalMapByMapViewModel()
        {
            markerList = new ObservableCollection<GMap.NET.WindowsPresentation.GMapMarker>();
            // Three event subscriptions drive this view: tree selection, incoming region data and
            // per-region status changes.
            EventAggregator.GetEvent<TreeViewSelectedItemChangedEvent>().Subscribe(reFreshSelectedRegioNode);
            EventAggregator.GetEvent<Common.Events.NetWorkData.GetNetWorkData>().Subscribe(backgroundTreeData);
            EventAggregator.GetEvent<RefreshRegionStatus>().Subscribe(refreshRegionStatus);
        }
        /// <summary>
        /// 刷新右侧菜单列表中的状态
        /// </summary>
        /// <param name="region"></param>
        private void refreshRegionStatus(ServiceOperation.Region.ControllerRegion region)
        {
            // Regions not in the cache are ignored. The loop finds the first marker whose region
            // sid matches and refreshes its status. If that region has an emergency, it is
            // selected on the UI dispatcher. The loop stops at the first match.
            if (region != null && regionList.ContainsKey(region.sid))
            {
                foreach (GMap.NET.WindowsPresentation.GMapMarker gp in markerList)
                {
                    Views.CustomMarker cm = gp.Shape as Views.CustomMarker;
                    if (cm != null && cm.dev.sid == region.sid)
                    {
                        cm.refreshStatus(region);
                        if (cm.dev.haveEmgency)
                        {
                            InvokeOnUIDispatcher(() =>
                            {
                                selectRegion(cm.dev);
                            });
                        }
                        break;
                    }
                }
            }
        }
        public void backgroundTreeData(SysaNiaMessageData data)
        {
            // Only UpdateControllerTreeNodeData messages carrying a DataSet are used. Their SUB
            // table is passed with regionList to doRegion before the markers are redrawn.
            if (data.desData != null)
            {
                //获取数据
                if (data.type == SysaniaMessageType.UpdateControllerTreeNodeData)
                {
                    DataSet ds = data.desData as DataSet;
                    if (ds != null)
                    {
                        DataTable dt = ds.Tables["SUB"];
                        //更新缓存的VM数据
                        doRegion.getBackgroundRegionWithNoHierarchical(regionList, dt);
                        //界面显示 
                        refreshRegion();
                    }
                }
            }
        }
        /// <summary>
        /// 刷新右侧菜单列表
        /// </summary>
        private void refreshRegion()
        {
            // Clears both markerList and the map's own Markers, then adds one marker per cached
            // region; addMarker fills both collections, so they stay in step. The first region
            // becomes current only when none is current yet, so later refreshes don't move the
            // view.
            InvokeOnUIDispatcher(() =>
            {
                if (MainMap == null)
                    return;
                // lockObj serialises the clear-and-rebuild of the marker collections.
                lock (lockObj)
                {
                    markerList.Clear();
                    MainMap.Markers.Clear();
                    foreach (ServiceOperation.Region.ControllerRegion item in regionList.Values)
                    {
                        addMarker(item);
                    }
                    if (_currentRegion == null && regionList.Count > 0)
                        updateCurrentRegion(regionList.Values.First());
                }
            });
        }
        public ObservableCollection<GMap.NET.WindowsPresentation.GMapMarker> markerList { get; private set; }
        /// <summary>
        /// 命令
        /// </summary>
        private Microsoft.Practices.Prism.Commands.DelegateCommand<GMap.NET.WindowsPresentation.GMapControl> _initCommand;
        public Microsoft.Practices.Prism.Commands.DelegateCommand<GMap.NET.WindowsPresentation.GMapControl> InitCommand
        {
            get
            {
                if (_initCommand == null)
                    _initCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<GMap.NET.WindowsPresentation.GMapControl>(doInit);
                return _initCommand;
            }
        }
        /// <summary>
        /// 加载地图控件
        /// </summary>
        /// <param name="map"></param>
        private void doInit(GMap.NET.WindowsPresentation.GMapControl map)
        {
            // Only the first map supplied is kept; later calls are ignored, so the right-click
            // handler is attached once. Markers are drawn straight away from whatever regionList
            // already holds.
            if (MainMap == null)
            {
                MainMap = map;
                MainMap.MouseRightButtonDown += MainMap_MouseRightButtonDown;
                refreshRegion();
            }
        }
        /// <summary>
        /// 右键事件
        /// </summary>
        private Point rightPoint = new Point();

        void MainMap_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stored in map pixel coordinates; doLocation converts this point to latitude and
            // longitude when a marker is placed.
            rightPoint = e.GetPosition(MainMap);
        }

        /// <summary>
        /// 定位地图命令
        /// </summary>
        private Microsoft.Practices.Prism.Commands.DelegateCommand<GMap.NET.WindowsPresentation.GMapMarker> _locationCommand;
        public Microsoft.Practices.Prism.Commands.DelegateCommand<GMap.NET.WindowsPresentation.GMapMarker> locactionCommand
        {
            get
            {
                if (_locationCommand == null)
                {
                    _locationCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<GMap.NET.WindowsPresentation.GMapMarker>(doLocation);
                }
                return _locationCommand;
            }
        }
        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="marker"></param>
        void doLocation(GMap.NET.WindowsPresentation.GMapMarker marker)
        {
            // Moves the marker to the last right-click point, converting pixels with
            // FromLocalToLatLng. zx takes the latitude, zy the longitude and zZoom the current
            // zoom, and updateLat_Lng then saves them. The region is written back to regionList
            // under its sid.
            CustomMarker cm = marker.Shape as CustomMarker;

            marker.Position = MainMap.FromLocalToLatLng((int)rightPoint.X, (int)rightPoint.Y);
            cm.dev.zx = marker.Position.Lat;
            cm.dev.zy = marker.Position.Lng;
            cm.dev.zZoom = MainMap.Zoom;
            cm.dev.updateLat_Lng();
            regionList[cm.dev.sid] = cm.dev;
        }
        void doLocation(int? devid)
        {
            // Applies the same move-and-save to every marker on the map whose region sid equals
            // devid.
            if (devid != null && rightPoint != null)
            {
                foreach (GMap.NET.WindowsPresentation.GMapMarker gp in MainMap.Markers)
                {
                    Views.CustomMarker cm = gp.Shape as Views.CustomMarker;
                    if (cm != null && devid == cm.dev.sid)
                    {
                        gp.Position = MainMap.FromLocalToLatLng((int)rightPoint.X, (int)rightPoint.Y);
                        cm.dev.zx = gp.Position.Lat;
                        cm.dev.zy = gp.Position.Lng;
                        cm.dev.zZoom = MainMap.Zoom;
                        cm.dev.updateLat_Lng();
                    }
                }
            }
        }
        private void addMarker(ServiceOperation.Region.ControllerRegion dev)
        {
            if (dev == null)
                return;
            // The marker sits at the region's zx/zy. The -15,-15 offset shifts the shape up and
            // left of that point, and int.MaxValue ZIndex draws it above lower layers. Each shape
            // gets the shared locate command.
            GMap.NET.WindowsPresentation.GMapMarker gmapdev = new GMap.NET.WindowsPresentation.GMapMarker(new GMap.NET.PointLatLng(dev.zx, dev.zy));
            gmapdev.Shape = new CustomMarker(MainMap, gmapdev, dev) { locactionCommand = locactionCommand };
            gmapdev.Offset = new Point(-15, -15);
            gmapdev.ZIndex = int.MaxValue;

            MainMap.Markers.Add(gmapdev);
            markerList.Add(gmapdev);
        }
        void selectRegion(ServiceOperation.Region.ControllerRegion region)
        {
            // Goes through the cached instance with the same sid, so a region object from an event
            // doesn't replace the cached one.
            if (region != null && regionList.ContainsKey(region.sid))
            {
                updateCurrentRegion(regionList[region.sid]);
            }
        }
        private readonly object lockObj = new object();
        ServiceOperation.Region.ControllerRegion _currentRegion = null;
        /// <summary>
        /// Works from the cached region with the same sid and ignores regions not cached. The map
        /// is zoomed and recentred only when the region differs from the current one in sid, zx, zy
        /// or zZoom. Re-selecting an unchanged region therefore leaves the user's pan and zoom
        /// alone.
        /// </summary>
        void updateCurrentRegion(ServiceOperation.Region.ControllerRegion cRegion)
        {
            if (cRegion == null)
                return;
            ServiceOperation.Region.ControllerRegion region;
            regionList.TryGetValue(cRegion.sid, out region);
            if (region == null)
                return;
            if (_currentRegion == null || _currentRegion.sid != region.sid || _currentRegion.zx != region.zx || _currentRegion.zy != region.zy || _currentRegion.zZoom != region.zZoom)
            {
                MainMap.Zoom = region.zZoom;
                MainMap.Position = new GMap.NET.PointLatLng(region.zx, region.zy);
            }
            _currentRegion = region;
        }
        /// <summary>
        /// 动态刷新当前功能节点树菜单
        /// </summary>
        /// <param name="currentItem">当前选中项</param>
        void reFreshSelectedRegioNode(TreeViewModel currentItem)
        {
            // A device node jumps to its parent region when that parent is a ControllerRegion, and
            // a region node jumps to itself. Other nodes, and any selection made before the map
            // exists, are ignored.
            if (currentItem != null && MainMap != null)
            {
                if (currentItem.data is ServiceOperation.Device.Device)//跳转到区域
                {
                    if (currentItem.data is ServiceOperation.Device.Device && currentItem.Parent != null && currentItem.Parent.data is ServiceOperation.Region.ControllerRegion)
                    {
                        updateCurrentRegion(currentItem.Parent.data as ServiceOperation.Region.ControllerRegion);
                    }
                }
                else if (currentItem.data is ServiceOperation.Region.ControllerRegion)
                {
                    updateCurrentRegion(currentItem.data as ServiceOperation.Region.ControllerRegion);
                }
            }
        }
    }
}
