using Microsoft.Practices.Prism.Events;
using TorriMex.Common;
using TorriMex.Common.Dialog;
using Unity;

namespace TorriMex.Tests
{
    /// <summary>A window that does nothing: Mono has no WPF.</summary>
    class NoWindow : IWindow
    {
        public object DataContext { get; set; }
        public void Show() { }
        public void Close() { }
        public bool Activate() { return true; }
        public bool? ShowDialog() { return true; }
    }

    static class TestWindows
    {
        /// <summary>
        /// Gives the view models and the receive loop a new container, as BootStrapper does, in
        /// which each named window is a <see cref="NoWindow"/>.
        /// </summary>
        public static UnityContainer Init(params string[] names)
        {
            var container = new UnityContainer();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            foreach (var name in names)
                container.RegisterType<IWindow, NoWindow>(name);
            ViewModelBase.InitContainer(container);
            UnityContainerBase.InitContainer(container);
            return container;
        }
    }
}
