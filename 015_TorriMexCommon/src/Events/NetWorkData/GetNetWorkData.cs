using Microsoft.Practices.Prism.Events;
using TorriMex.Basic;

namespace TorriMex.Common.Events.NetWorkData
{
    /// <summary>
    /// Every message received from the server, published on the receiving thread.
    /// </summary>
    public class GetNetWorkData : CompositePresentationEvent<SysaNiaMessageData>
    {
    }
}
