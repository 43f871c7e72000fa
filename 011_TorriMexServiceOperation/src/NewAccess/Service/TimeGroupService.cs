/*
 * Lists time groups from TIME_GROUP, ordered by TIME_ID.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using System.Collections.Generic;

namespace TorriMex.ServiceOperation.NewAccess.Service
{
    public class TimeGroupService
    {
        private TimeGroupService()
        {
        }
        public static readonly TimeGroupService Instance = new TimeGroupService();

        public List<NewTimeGroup> listAll(NewTimeGroupQuery query)
        {
            // A null query means no filter, so every time group is listed.
            return SQLManagement.SendWithReceipt(string.Format("select * from TIME_GROUP {0} order by TIME_ID", query == null ? "" : query.getParms())).list<NewTimeGroup>();
        }
    }
}
