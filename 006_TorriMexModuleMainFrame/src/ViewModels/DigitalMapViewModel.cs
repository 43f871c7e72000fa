using System.Collections.ObjectModel;
using System.Drawing;
using TorriMex.Common;
using TorriMex.Module.MainFrame.Events;
using TorriMex.ServiceOperation.Region;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Picture map: the map image of the region selected in the tree (or of the selected device's
    /// region) with an icon for each of its sub-regions and devices at their stored places.
    /// </summary>
    public class DigitalMapViewModel : ViewModelBase
    {
        /// <summary>
        /// Size the view draws the map at; icon places are stored on a 0–10000 scale of it.
        /// </summary>
        public static readonly Point MapSize = new Point(1000, 750);

        private ControllerRegion _region;

        public DigitalMapViewModel()
        {
            IconList = new ObservableCollection<MapIconBase>();
            EventAggregator.GetEvent<TreeViewSelectedItemChangedEvent>().Subscribe(showRegion);
            EventAggregator.GetEvent<RefreshMapIconEvent>().Subscribe(region =>
            {
                // A pushed tree makes new region objects: the region shown is matched by sid.
                ControllerRegion changed = region as ControllerRegion;
                if (changed != null && _region != null && changed.sid == _region.sid)
                {
                    _region = changed;
                    _region.fillMap();
                    RaisePropertyChanged("Map");
                }
            });
        }

        public ObservableCollection<MapIconBase> IconList { get; private set; }

        public byte[] Map
        {
            get { return _region == null ? null : _region.map; }
        }

        private void showRegion(TreeViewModel node)
        {
            RegionNodeViewModel regionNode = node as RegionNodeViewModel ?? node.Parent as RegionNodeViewModel;
            if (regionNode == null || regionNode.region == _region)
                return;
            _region = regionNode.region;
            _region.fillMap();
            IconList.Clear();
            foreach (TreeViewModel child in regionNode.Children)
            {
                if (child is RegionNodeViewModel)
                    IconList.Add(new RegionMapIcon((child as RegionNodeViewModel).region));
                else if (child is DeviceViewModel)
                    IconList.Add(new ControllerMapIcon((child as DeviceViewModel).device));
            }
            EventAggregator.GetEvent<MapSizeChangedEvent>().Publish(MapSize);
            RaisePropertyChanged("Map");
        }
    }
}
