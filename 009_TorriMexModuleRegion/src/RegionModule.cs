/*
 * Registers the region module's two windows in the Unity container under the WindowNames keys;
 * AddRegionViewModel opens the first by passing WindowNames.AddRegion to its base.
 */
using TorriMex.Common.Dialog;
using Microsoft.Practices.Prism.Modularity;
using Unity;

namespace TorriMex.Module.Region
{
    public class WindowNames
    {
        public const string AddRegion = "新增区域";
        public const string ChangeRegionMap = "更改区域地图";
    }

    public class RegionModule : IModule
    {
        private IUnityContainer UnityContainer { get; set; }

        public RegionModule(IUnityContainer unityContainer)
        {
            UnityContainer = unityContainer;
        }

        public void Initialize()
        {
            UnityContainer.RegisterType<IWindow, Views.AddRegion>(WindowNames.AddRegion);
            UnityContainer.RegisterType<IWindow, Views.ChangeMap>(WindowNames.ChangeRegionMap);
        }
    }
}
