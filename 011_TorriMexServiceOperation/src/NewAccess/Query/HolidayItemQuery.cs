/*
 * Filters holiday items by TUNNEL_HOLIDAY.HOLIDAY_ID whenever holidayId is set.
 */
using TorriMex.ServiceOperation.Attr;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class HolidayItemQuery : QueryBase
    {
        [Query(parmName = "TUNNEL_HOLIDAY.HOLIDAY_ID")]
        public string holidayId { get; set; }
    }
}
