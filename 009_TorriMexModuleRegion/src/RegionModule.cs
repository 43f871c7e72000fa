using TorriMex.Common.Dialog;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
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
        private IRegionManager RegionManager { get; set; }

        public RegionModule(IUnityContainer unityContainer, IRegionManager regionManager)
        {
            UnityContainer = unityContainer;
            RegionManager = regionManager;
        }

        public void Initialize()
        {
            UnityContainer.RegisterType<IWindow, Views.AddRegion>(WindowNames.AddRegion);
            UnityContainer.RegisterType<IWindow, Views.ChangeMap>(WindowNames.ChangeRegionMap);
        }
    }
}
