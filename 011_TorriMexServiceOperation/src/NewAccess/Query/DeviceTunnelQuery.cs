/*
 * Filters channels by exact device id, partial device name and a comma-separated list of lock
 * types, which getParms turns into an in list.
 */
using TorriMex.ServiceOperation.Attr;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class DeviceTunnelQuery : QueryBase
    {

        [Query(queryType = QueryType.Equal, parmName = "device.di")]
        public string devId { get; set; }

        [Query(queryType = QueryType.Like, parmName = "dnm")]
        public string devName { get; set; }

        [Query(queryType = QueryType.within, parmName = "LOCK_TYPE")]
        public string lockType { get; set; }
    }
}
