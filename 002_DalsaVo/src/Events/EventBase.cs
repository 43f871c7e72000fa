/*
 * A small publish/subscribe hub. EventAggregator.Instance hands out one shared instance per event
 * class, created on first request, and CompositeEvent<T> lets callers subscribe actions and
 * publish payloads to them. Subscribing stores a wrapper under a lock and returns a new token.
 * Publishing copies the list under the lock, then invokes each wrapper on the caller's thread in
 * subscription order, outside the lock.
 */
using System;
using System.Collections.Generic;

namespace DalsaVo.Events
{
    /// <summary>
    /// Holds the subscriptions of one event and runs them on the publishing thread.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<IEventSubscription> subscriptions = new List<IEventSubscription>();

        protected SubscriptionToken InternalSubscribe(IEventSubscription subscription)
        {
            // Each subscription gets its own new token object; tokens compare by reference.
            subscription.SubscriptionToken = new SubscriptionToken();
            lock (subscriptions)
                subscriptions.Add(subscription);
            return subscription.SubscriptionToken;
        }

        protected void InternalPublish(params object[] arguments)
        {
            IEventSubscription[] current;
            lock (subscriptions)
                current = subscriptions.ToArray();
            foreach (IEventSubscription subscription in current)
                subscription.GetExecutionStrategy()(arguments);
        }
    }

    public class SubscriptionToken
    {
    }

    /// <summary>
    /// Process-wide store of one instance per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        public static readonly EventAggregator Instance = new EventAggregator();

        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                EventBase existing;
                if (!events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// An event carrying one payload of type TPayload.
    /// </summary>
    public class CompositeEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return InternalSubscribe(new Subscription(action));
        }

        public void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }

        private class Subscription : IEventSubscription
        {
            private readonly Action<TPayload> action;

            public Subscription(Action<TPayload> action)
            {
                this.action = action;
            }

            public SubscriptionToken SubscriptionToken { get; set; }

            public Action<object[]> GetExecutionStrategy()
            {
                // Publish passes exactly one argument, so arguments[0] is the payload.
                return arguments => action((TPayload)arguments[0]);
            }
        }
    }
}
