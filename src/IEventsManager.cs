using System;

/// <summary>
/// Handler lists per event type (EventsManager).
/// </summary>
public interface IEventsManager<T>
{
	void Subscribe(T typeEvent, EventHandler<EventArgsGeneric<object[]>> method);
	void UnSubscribe(T typeEvent, EventHandler<EventArgsGeneric<object[]>> method);
	void Raise(T typeEvent, EventArgsGeneric<object[]> args);
	void Raise(T typeEvent, object[] args = null);
}
