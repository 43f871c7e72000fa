/*
 * Filters channel-time links by a partial device-name match and by ACCESS_TUNNEL.TUNNEL_ID, which
 * uses the attribute's default query type.
 */
using TorriMex.ServiceOperation.Attr;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class DeviceTimeGroupQuery : QueryBase
    {


        [Query(queryType = QueryType.Like, parmName = "dnm")]
        public string devName { get; set; }


        [Query(parmName = "ACCESS_TUNNEL.TUNNEL_ID")]
        public string tunnelId { get; set; }
    }
}
