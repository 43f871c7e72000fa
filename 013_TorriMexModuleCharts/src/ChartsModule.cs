/*
 * Registers this module's three chart windows with the Unity container when Prism initializes the
 * module, each as an IWindow keyed by a WindowNames constant, so a window can be resolved by name.
 */
using TorriMex.Common.Dialog;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using System.Windows;

namespace TorriMex.Module.Charts
{
    public class WindowNames
    {
        public const string EventDashBoard = "事件统计";
        public const string CabinDashBoard = "防护舱统计";
        public const string DeviceList = "设备统计";
    }

    public class ChartsModule : IModule
    {
        private IUnityContainer UnityContainer { get; set; }
        private IRegionManager RegionManager { get; set; }

        public ChartsModule(IUnityContainer unityContainer, IRegionManager regionManager)
        {
            this.UnityContainer = unityContainer;
            this.RegionManager = regionManager;
        }

        public void Initialize()
        {
            // Resolving IWindow with one of these names yields a new window of the mapped view
            // type; the EventDashBoard name maps to the EventFrequency view.
            this.UnityContainer.RegisterType<IWindow, Views.CabinDashBoard>(WindowNames.CabinDashBoard);
            this.UnityContainer.RegisterType<IWindow, Views.EventFrequency>(WindowNames.EventDashBoard);
            this.UnityContainer.RegisterType<IWindow, Views.DeviceList>(WindowNames.DeviceList);
        }
    }
}
