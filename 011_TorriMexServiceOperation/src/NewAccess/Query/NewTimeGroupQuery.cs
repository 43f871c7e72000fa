/*
 * Filters time groups by a partial match on TIME_NAME when name is set.
 */
using TorriMex.ServiceOperation.Attr;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class NewTimeGroupQuery: QueryBase
    {
        [Query(queryType = QueryType.Like, parmName = "TIME_NAME")]
        public string name { get; set; }
    }
}
