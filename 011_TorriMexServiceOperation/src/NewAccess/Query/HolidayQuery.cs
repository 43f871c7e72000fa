/*
 * Filters holidays by TUNNEL_HOLIDAY.TUNNEL_ID and holoday_name; any property left unset is
 * omitted from the clause.
 */
using TorriMex.ServiceOperation.Attr;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class HolidayQuery : QueryBase
    {
        [Query(parmName = "TUNNEL_HOLIDAY.TUNNEL_ID")]
        public string tunnelId { get; set; }

        [Query(parmName = "holoday_name")]
        public string name { get; set; }
    }
}
