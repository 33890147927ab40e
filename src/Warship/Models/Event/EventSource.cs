/*
 * Relays Raise calls to RaiseEvent subscribers; the empty default delegate lets Raise run with no
 * subscribers.
 */
using System;

namespace Warship.Models.Event
{
    public class EventSource
    {
        public event Action<DataPath, string, object[]> RaiseEvent = delegate { };

        public void Raise(string eventName, DataPath path, params object[] args)
        {
            // The argument order changes here: subscribers receive the path first, then the event
            // name.
            RaiseEvent(path, eventName, args);
        }
    }
}
