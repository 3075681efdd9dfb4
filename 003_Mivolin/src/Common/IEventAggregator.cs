using System;
using System.Threading.Tasks;

namespace Mivolin.Common
{
    /// <summary>
    /// T is constrained to IApplicationEvent on every member, so subscriptions and publishes are
    /// matched per event type. Unsubscribe takes the same delegate instance that was passed to
    /// Subscribe, which makes removal depend on delegate equality.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Publishes the <see cref="IApplicationEvent"/> asynchronously.
        /// </summary>
        Task PublishAsync<T>(T message) where T : IApplicationEvent;

        /// <summary>
        /// Publishes the <see cref="IApplicationEvent"/> synchronously..
        /// </summary>
        void Publish<T>(T message) where T : IApplicationEvent;

        /// <summary>
        /// Subscribes the <paramref name="action"/> to implementations of <see cref="IApplicationEvent"/>.
        /// </summary>
        void Subscribe<T>(Action<T> action) where T : IApplicationEvent;

        /// <summary>
        /// Unsubscribes the <paramref name="action"/>.
        /// </summary>
        void Unsubscribe<T>(Action<T> action) where T : IApplicationEvent;
    }
}
