/*
 * Filters TUNNEL_PRI rows by any mix of employee id, channel id, employee name, device name, combo
 * flag and lock types. getParms joins every set filter with and, and leaves out the ones that are
 * unset.
 */
using TorriMex.ServiceOperation.Attr;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class PriQuery : QueryBase
    {



        /// <summary>
        /// 工号
        /// </summary>
        [Query(queryType = QueryType.Equal, parmName = "TUNNEL_PRI.wi")]
        public string employeeId { get; set; }

        [Query(queryType = QueryType.Equal, parmName = "TUNNEL_PRI.TUNNEL_ID")]
        public string tunnelId { get; set; }

        /// <summary>
        /// 员工姓名
        /// </summary>
        [Query(queryType = QueryType.Like, parmName = "nm")]
        public string employeeName { get; set; }

        [Query(queryType = QueryType.Like, parmName = "dnm")]
        public string devName { get; set; }

        [Query(queryType = QueryType.Equal, parmName = "ISCOMBO")]
        public string isCombo { get; set; }

        /// <summary>
        /// Takes a comma-separated list, e.g. "1,3" gives LOCK_TYPE in(1,3).
        /// </summary>
        [Query(queryType = QueryType.within, parmName = "LOCK_TYPE")]
        public string lockType { get; set; }
    }

}
