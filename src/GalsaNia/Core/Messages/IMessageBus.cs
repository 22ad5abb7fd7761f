using System;

namespace GalsaNia.Core.Messages
{
    public interface IMessageBus
    {
        /// <summary>
        /// The handler also receives every message whose type derives from T. Disposing the
        /// returned handle ends the subscription.
        /// </summary>
        IDisposable Subscribe<T>(Action<T> handler) where T : MessageBase;

        void Publish<T>(T message) where T : MessageBase;
    }
}
