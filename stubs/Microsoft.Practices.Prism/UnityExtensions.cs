// Stands in for Prism 4 (Microsoft.Practices.Prism.UnityExtensions): UnityBootstrapper, on Unity 5.
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    public abstract class UnityBootstrapper
    {
        private IModuleCatalog moduleCatalog;

        protected IUnityContainer Container { get; private set; }

        protected abstract DependencyObject CreateShell();

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void InitializeModules()
        {
            foreach (var moduleType in moduleCatalog.Modules)
                ((IModule)Container.Resolve(moduleType)).Initialize();
        }

        public void Run()
        {
            Container = CreateContainer();
            Container.RegisterSingleton<IEventAggregator, EventAggregator>();
            Container.RegisterSingleton<IRegionManager, RegionManager>();
            moduleCatalog = CreateModuleCatalog();
            // The returned shell is dropped; Prism keeps it as Shell and calls InitializeShell
            // after attaching the region manager.
            CreateShell();
            InitializeModules();
        }
    }
}
