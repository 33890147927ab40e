/*
 * Event bus keyed by EventLogic. Handlers are stored per key in subscription order, and Raise
 * calls them from the last subscribed to the first. Raising a key that was never subscribed does
 * nothing, and a handler added twice runs twice.
 */
using System;
using System.Collections.Generic;

public class EventsManager : IEventsManager<EventLogic>
{
	/// <summary>
	/// Shared argument object with a null payload.
	/// </summary>
	public static EventArgsGeneric<object[]> Empty = new EventArgsGeneric<object[]>(null);

	Dictionary<EventLogic, List<EventHandler<EventArgsGeneric<object[]>>>> _methods = new Dictionary<EventLogic, List<EventHandler<EventArgsGeneric<object[]>>>>();

	public void Subscribe(EventLogic typeEvent, EventHandler<EventArgsGeneric<object[]>> method)
	{
		if (!_methods.ContainsKey(typeEvent))
		{
			_methods.Add(typeEvent, new List<EventHandler<EventArgsGeneric<object[]>>>());
		}
		_methods[typeEvent].Add(method);
	}

	public void UnSubscribe(EventLogic typeEvent, EventHandler<EventArgsGeneric<object[]>> method)
	{
		if (_methods.ContainsKey(typeEvent))
		{
			_methods[typeEvent].Remove(method);
		}
	}

	public void Raise(EventLogic typeEvent, EventArgsGeneric<object[]> args)
	{
		if (_methods.ContainsKey(typeEvent))
		{
			SafeRaise(typeEvent, args);
		}
	}

	public void Raise(EventLogic typeEvent, object[] args = null)
	{
		// The argument object is built only when the key has handlers, so raising an unused key
		// allocates nothing.
		if (_methods.ContainsKey(typeEvent))
		{
			var e = new EventArgsGeneric<object[]>(args);
			Raise(typeEvent, e);
		}
	}

	void SafeRaise(EventLogic typeEvent, EventArgsGeneric<object[]> args)
	{
		var handlers = _methods[typeEvent];
		// Walking the list backwards lets a handler remove itself during the raise without the
		// next handler being skipped.
		for (int i = handlers.Count - 1; i >= 0; i--)
		{
			handlers[i](this, args);
		}
	}
}
