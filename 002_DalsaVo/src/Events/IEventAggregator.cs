/*
 * Looks up an event instance by its EventBase-derived type, which needs a parameterless
 * constructor.
 */
namespace DalsaVo.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
