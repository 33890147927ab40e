namespace Warship.Models.Event
{
    /// <summary>
    /// Exposes an EventSource value only; nothing here sets it.
    /// </summary>
    public interface IEventSource
    {
        /// <summary>
        /// The source of the event 
        /// Human readable
        /// </summary>
        EventSource Source { get; }
    }
}
