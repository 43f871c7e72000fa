/*
 * Declares an event type that specialises CompositeEvent for IPPhone without adding members.
 */
using DalsaVo.Events;
using TorriMex.ServiceOperation.Phone;

namespace TorriMex.ServiceOperation.SysaniaEvents
{
    public class IPPhoneCallEvent : CompositeEvent<IPPhone>
    { }
}
