namespace Warship.Models.Data.Triggers
{
    /// <summary>
    /// Implementers supply two strings: a path and a separate target reference.
    /// </summary>
    public interface IDatabaseReference
    {
        /// <summary>
        /// Used to generate event path
        /// </summary>
        string Path { get; }
        /// <summary>
        /// Used to target the event
        /// </summary>
        string Reference { get; }
    }
}
