using System;
using System.Collections.Generic;
using GalsaNia.Core.Messages;

namespace GalsaNia.Core.Application
{
    /// <summary>
    /// A service that the start initializes in PriorityNum order, lowest first, once the
    /// templates are in.
    /// </summary>
    public abstract class InitializableService
    {
        protected readonly IMessageBus _bus;

        private readonly List<IDisposable> _subscriptions = new List<IDisposable>();

        protected InitializableService(IMessageBus messageBus)
        {
            _bus = messageBus;
        }

        public virtual int PriorityNum { get { return 0; } }

        /// <summary>
        /// Set by the service itself once its first data has arrived.
        /// </summary>
        public bool IsInitializedSelf { get; protected set; }

        public void Initialize()
        {
            InitializeSelf();
        }

        public void DeInitialize()
        {
            foreach (IDisposable subscription in _subscriptions)
            {
                subscription.Dispose();
            }

            _subscriptions.Clear();
            IsInitializedSelf = false;
            DeInitializeSelf();
        }

        protected abstract void InitializeSelf();

        protected virtual void DeInitializeSelf()
        {
        }

        protected void AddSubscribtionForCleanup(IDisposable subscription)
        {
            _subscriptions.Add(subscription);
        }
    }
}
