using System;

/// <summary>
/// Handler lists per event type (EventsManager).
/// </summary>
public interface IEventsManager<T>
{
	void Subscribe(T typeEvent, EventHandler<EventArgsGeneric<object[]>> method);
}
