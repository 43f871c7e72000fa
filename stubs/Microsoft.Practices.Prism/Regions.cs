// Stands in for Prism 4 (Microsoft.Practices.Prism.Regions): IRegionManager, and RegionManager with
// the RegionName attached property. A ContentControl carrying a RegionName shows the first view
// added to that region, whichever of the two comes first.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        IRegionManager AddToRegion(string regionName, object view);
    }

    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager),
                new PropertyMetadata(null, OnRegionNameChanged));

        private static readonly Dictionary<string, ContentControl> hosts = new Dictionary<string, ContentControl>();
        private static readonly Dictionary<string, object> views = new Dictionary<string, object>();

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string regionName = (string)e.NewValue;
            hosts[regionName] = (ContentControl)d;
            show(regionName);
        }

        public IRegionManager AddToRegion(string regionName, object view)
        {
            // Only the first view for a name is kept and later ones are dropped, whereas Prism
            // adds each to the region's Views. A view may arrive before its host here, where
            // Prism's region lookup throws.
            if (!views.ContainsKey(regionName))
                views[regionName] = view;
            show(regionName);
            return this;
        }

        private static void show(string regionName)
        {
            ContentControl host;
            object view;
            if (hosts.TryGetValue(regionName, out host) && views.TryGetValue(regionName, out view) && host.Content == null)
                host.Content = view;
        }
    }
}
