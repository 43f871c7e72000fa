/*
 * Filters schedules by TUNNEL_SCHEDULE.TUNNEL_ID and SCHEDULE_name, each added to the clause only
 * when set.
 */
using TorriMex.ServiceOperation.Attr;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class ScheduleQuery: QueryBase
    {



        [Query(parmName = "TUNNEL_SCHEDULE.TUNNEL_ID")]
        public string tunnelId { get; set; }

        [Query(parmName = "SCHEDULE_name")]
        public string name { get; set; }
    }
}
