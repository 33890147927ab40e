// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent); runtime listeners are not serialized, so Instantiate does not copy them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		List<Delegate> listeners = new List<Delegate>();

		List<Delegate> Listeners => listeners ?? (listeners = new List<Delegate>());

		protected void Add(Delegate d) { Listeners.Add(d); }
		protected void Remove(Delegate d) { Listeners.Remove(d); }
		public void RemoveAllListeners() { Listeners.Clear(); }

		// A copy is walked, so a listener may add or remove listeners while the event runs.
		protected Delegate[] Calls => Listeners.ToArray();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (Delegate d in Calls)
				((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Calls)
				((UnityAction<T0>)d)(arg0);
		}
	}
}
