// Namespaces of TorriMex.Common that files of the modules import without using any type from
// them; each holds one empty internal type so that the namespace exists.
namespace TorriMex.Common.Settings { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Service.Log { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Services { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Helper { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Helpers { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Const { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Constant { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Region { internal static class NamespaceMarker { } }
namespace TorriMex.Common.NewAccess.Model { internal static class NamespaceMarker { } }
namespace TorriMex.Common.NewAccess.Enum { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Prism { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Utils { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Utility { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Permission { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Logic { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Log { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Controls { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Events.View { internal static class NamespaceMarker { } }
namespace TorriMex.Common.Events.DataSetServices { internal static class NamespaceMarker { } }
namespace TorriMex.Common.ChinaArea.ViewModels { internal static class NamespaceMarker { } }
