// Stands in for Prism 4 (Microsoft.Practices.Prism.Modularity): IModule and a module catalog of types.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public interface IModuleCatalog
    {
        IEnumerable<Type> Modules { get; }
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<Type> modules = new List<Type>();

        public IEnumerable<Type> Modules
        {
            get { return modules; }
        }

        public ModuleCatalog AddModule(Type moduleType)
        {
            // Stored as given; Prism's catalog wraps each module in a ModuleInfo and initializes
            // modules in dependency order.
            modules.Add(moduleType);
            return this;
        }
    }
}
