/*
 * Represents one controller region as a node in a tree, holding its name, sid, parent and child
 * nodes. Parent and Children are filled by whoever builds the tree. Selecting a node publishes its
 * ControllerRegion on SelectedRegionChangedEvent through the event aggregator.
 */
using System.Collections.ObjectModel;
using TorriMex.ServiceOperation.Device;
using TorriMex.Common;
using TorriMex.Module.Controller.Events;
using TorriMex.ServiceOperation.Region;

namespace TorriMex.Module.Controller.ViewModels
{
    public class RegionTreeNode : ViewModelBase
    {
        ControllerRegion region;
        public RegionTreeNode(ControllerRegion info)
        {
            this.Name = info.regionName;
            this.ID = info.sid;
            // Assigning false publishes nothing, so region being stored only afterwards does not
            // affect this call.
            IsSelected = false;
            IsExpanded = false;
            region = info;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 父节点
        /// </summary>
        public RegionTreeNode Parent { get; set; }

        bool _isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // Only selection publishes an event; deselecting sends none. The payload is the
                // ControllerRegion object, not this node.
                if (value)
                    EventAggregator.GetEvent<SelectedRegionChangedEvent>().Publish(region);
            }
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded { get; set; }

        readonly ObservableCollection<RegionTreeNode> _children = new ObservableCollection<RegionTreeNode>(); 

        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<RegionTreeNode> Children 
        { 
            get 
            {
                return _children;
            }
        }
    }
}
