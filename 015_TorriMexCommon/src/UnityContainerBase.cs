using Microsoft.Practices.Prism.Events;
using Unity;

namespace TorriMex.Common
{
    /// <summary>
    /// Container access for classes that hold static members only.
    /// </summary>
    public class UnityContainerBase
    {
        private static IUnityContainer container;

        public static void InitContainer(IUnityContainer c)
        {
            container = c;
        }

        protected static IEventAggregator StaticEventAggregator
        {
            get { return container.Resolve<IEventAggregator>(); }
        }
    }
}
