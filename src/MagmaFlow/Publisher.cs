/*
 * Keeps each topic's handlers in subscription order and calls them in that order with each value
 * published to the topic.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MagmaFlow.Framework
{
    /// <summary>
    /// Topic messages: each value published to a topic goes to the handlers subscribed to it.
    /// </summary>
    public class Publisher
    {
        Dictionary<string, List<Delegate>> topics = new Dictionary<string, List<Delegate>>();

        public void Subscribe<T>(string topic, Action<T> handler)
        {
            if (!topics.TryGetValue(topic, out var handlers))
                topics[topic] = handlers = new List<Delegate>();
            handlers.Add(handler);
        }

        public void Unsubscribe<T>(string topic, Action<T> handler)
        {
            if (topics.TryGetValue(topic, out var handlers))
                handlers.Remove(handler);
        }

        /// <summary>
        /// Handlers run over a copy of the list, so one may unsubscribe during the call. Each is
        /// cast back to Action&lt;T&gt;, so publishing a value type other than the one a handler
        /// subscribed with throws InvalidCastException.
        /// </summary>
        public void Publish<T>(string topic, T value)
        {
            if (topics.TryGetValue(topic, out var handlers))
                foreach (Action<T> handler in handlers.ToList())
                    handler(value);
        }
    }
}
