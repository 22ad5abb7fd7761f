/*
 * Keeps one subscriber list per subscribed type, created on first subscribe and kept even when
 * emptied. Disposing a handle marks it inactive and takes it out of its list, and Publish checks
 * that mark, so a handle disposed during delivery gets no later message.
 */
using System;
using System.Collections.Generic;

namespace GalsaNia.Core.Messages
{
    public class MessageBus : IMessageBus
    {
        private readonly Dictionary<Type, List<Subscription>> _subscriptions = new Dictionary<Type, List<Subscription>>();

        public IDisposable Subscribe<T>(Action<T> handler) where T : MessageBase
        {
            List<Subscription> list;
            if (!_subscriptions.TryGetValue(typeof(T), out list))
            {
                list = new List<Subscription>();
                _subscriptions.Add(typeof(T), list);
            }

            // The wrapper casts back to T; Publish only calls it for a message of T or of a type
            // derived from T, so the cast holds.
            var subscription = new Subscription(list, m => handler((T)m));
            list.Add(subscription);
            return subscription;
        }

        /// <summary>
        /// Delivers to the subscribers of the message's runtime type and of each of its base
        /// types, so it makes no difference under which type it is published.
        /// </summary>
        public void Publish<T>(T message) where T : MessageBase
        {
            // The runtime type goes first, then each base type up to MessageBase, so a handler
            // subscribed to MessageBase hears every message.
            for (Type type = message.GetType(); type != typeof(object); type = type.BaseType)
            {
                List<Subscription> list;
                if (_subscriptions.TryGetValue(type, out list))
                {
                    // A handler may subscribe or unsubscribe while the message is delivered.
                    foreach (Subscription subscription in list.ToArray())
                    {
                        // The copied array can still hold a handle that an earlier handler in this
                        // loop disposed; Active skips it.
                        if (subscription.Active)
                        {
                            subscription.Handler(message);
                        }
                    }
                }
            }
        }

        private class Subscription : IDisposable
        {
            private readonly List<Subscription> _list;

            public Subscription(List<Subscription> list, Action<MessageBase> handler)
            {
                _list = list;
                Handler = handler;
                Active = true;
            }

            public Action<MessageBase> Handler { get; private set; }

            public bool Active { get; private set; }

            public void Dispose()
            {
                Active = false;
                _list.Remove(this);
            }
        }
    }
}
