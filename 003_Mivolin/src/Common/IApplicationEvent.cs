namespace Mivolin.Common
{
    /// <summary>
    /// Marks an event that <see cref="IEventAggregator"/> publishes to its subscribers.
    /// </summary>
    public interface IApplicationEvent
    {
    }
}
