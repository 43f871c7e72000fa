// Stands in for Prism 4 (and Unity 2's ObjectBuilder2) namespaces that files import without using
// any type from them; each holds one empty internal type so that the namespace exists.
namespace Microsoft.Practices.Prism.Mvvm { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.Prism.MefExtensions { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.Prism.Interactivity.InteractionRequest { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.Prism.Regions.Behaviors { internal static class NamespaceMarker { } }
namespace Microsoft.Practices.ObjectBuilder2 { internal static class NamespaceMarker { } }
