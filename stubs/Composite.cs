// Stand-in for Prism's composite library (Microsoft.Practices.Composite), which no package
// registry serves: the module interface and an event aggregator that calls subscribers in order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.Composite.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}

namespace Microsoft.Practices.Composite.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    public abstract class EventBase
    {
    }

    /// <summary>
    /// An event with a payload: Publish calls every subscriber in the order they subscribed.
    /// </summary>
    public class CompositeEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            _subscribers.Add(action);
        }

        public void Publish(TPayload payload)
        {
            foreach (var subscriber in _subscribers.ToList())
            {
                subscriber(payload);
            }
        }
    }

    /// <summary>
    /// Holds one instance per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            EventBase existing;
            if (!_events.TryGetValue(typeof(TEvent), out existing))
            {
                existing = new TEvent();
                _events.Add(typeof(TEvent), existing);
            }
            return (TEvent)existing;
        }
    }
}
