/*
 * A tree node with a display name, a tooltip and an arbitrary target object. Children starts
 * empty, and parent is not set automatically when a node is added to another node's children.
 */
using System.Collections.Generic;

namespace TorriMex.Basic
{
    public class RegionAndControllerNode
    {
        public string name { get; set; }
        public string toolTip { get; set; }
        public object target { get; set; }
        public RegionAndControllerNode parent { get; set; }
        public List<RegionAndControllerNode> children { get; private set; }

        public RegionAndControllerNode()
        {
            children = new List<RegionAndControllerNode>();
        }
    }
}
