/*
 * Query filter for tunnel combos, matched on TUNNEL_COMBO.TUNNEL_ID.
 */
using TorriMex.ServiceOperation.Attr;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class ComboQuery : QueryBase
    {
        [Query(parmName = "TUNNEL_COMBO.TUNNEL_ID")]
        public string tunnelId { get; set; }
    }
}
