/*
 * Turns raw byte packets into battle events: ids are registered against event types, and Build
 * creates a fresh instance of the matching type and lets it deserialize the packet.
 */
using System;
using System.Collections.Generic;

using Warship.Runtime.Events;

namespace Warship.Runtime.Controllers	{
	public class EventFactory
	{
		private readonly Dictionary<short, Type> _eventTypes = new Dictionary<short, Type>();

		public void Register<T>(short eventId) where T: BattleEvent, new()
		{
			// Dictionary.Add throws if an id is registered twice.
			_eventTypes.Add(eventId, typeof(T));
		}

		public static T Create<T>(object content) where T : IBattleEvent, new()
		{
			var data = content as byte[];
			var eventInst = new T();
			eventInst.Deserialize(data);
			return eventInst;
		}

		public BattleEvent Build(short eventId, byte[] data)
		{
			Type type;
			if (!_eventTypes.TryGetValue(eventId, out type)) {
				// Unregistered ids still yield an event, an EmptyEvent carrying the id.
				return new EmptyEvent(eventId);
			}

			var eventInst = Activator.CreateInstance(type) as BattleEvent;
			eventInst.Deserialize(data);
			return eventInst;
		}

		public BattleEvent Build(byte[] data)
		{
			if (data == null) {
				return null;
			}

			// The id is the first two bytes in machine byte order; they stay in the buffer handed
			// to Deserialize.
			var eventId = BitConverter.ToInt16(new[] { data[0], data[1] }, 0);
			return Build(eventId, data);
		}
	}
}
