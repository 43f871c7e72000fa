using System;

namespace DalsaVo.Events
{
    /// <summary>
    /// Defines an event subscription to be added to an <see cref="EventBase"/>.
    /// </summary>
    public interface IEventSubscription
    {
        /// <summary>
        /// Returns the action that delivers published arguments.
        /// </summary>
        Action<object[]> GetExecutionStrategy();
        SubscriptionToken SubscriptionToken { get; set; }
    }
}
