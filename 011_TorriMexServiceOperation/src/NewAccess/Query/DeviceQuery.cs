/*
 * Filters devices by a partial match on dnm and by type dt. The constructor defaults the type to
 * 2, so that filter applies unless deviceType is set back to null.
 */
using TorriMex.ServiceOperation.Attr;
namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class DeviceQuery : QueryBase
    {

        [Query(queryType = QueryType.Like, parmName = "dnm")]
        public string devName { get; set; }

        [Query(queryType = QueryType.Equal, parmName = "dt")]
        public int? deviceType { get; set; }

        public DeviceQuery() {
            deviceType = 2;
        }

    }
}
