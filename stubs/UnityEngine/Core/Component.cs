// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }

		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set { if (go != null) go.name = value; else base.name = value; }
		}

		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { go.GetComponentsInChildren(false, results); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (go != null)
					Engine.Refresh(go);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && go != null && go.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<Type, Dictionary<(string, int), MethodInfo>> messageCache = new Dictionary<Type, Dictionary<(string, int), MethodInfo>>();

		internal bool awoken, enabledState, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		// Finds a message method by name and parameter count as Unity does: private or public, on the class or its bases.
		internal MethodInfo FindMessage(string methodName, int args)
		{
			Dictionary<(string, int), MethodInfo> map;
			if (!messageCache.TryGetValue(GetType(), out map))
				messageCache[GetType()] = map = new Dictionary<(string, int), MethodInfo>();
			var key = (methodName, args);
			MethodInfo found;
			if (map.TryGetValue(key, out found))
				return found;
			for (Type t = GetType(); found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length == args)
					{
						found = m;
						break;
					}
			map[key] = found;
			return found;
		}

		internal bool HasMessage(string methodName)
		{
			return FindMessage(methodName, 0) != null;
		}

		// Calls a message; exceptions are logged as Unity does. Returns whether a receiver was found.
		internal bool CallMessage(string methodName, object arg = null, bool withArg = true)
		{
			MethodInfo m = withArg ? FindMessage(methodName, 1) : null;
			object[] args = m != null ? new[] { arg } : null;
			if (m == null)
				m = FindMessage(methodName, 0);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
				// Any message that returns an IEnumerator is run as a coroutine here; Unity does
				// this only for some messages, such as Start, and not for Update.
				if (result is IEnumerator)
					StartCoroutine((IEnumerator)result);
			}
			catch (Exception e)
			{
				Debug.LogException(e, this);
			}
			return true;
		}

		internal bool Call(string methodName)
		{
			return CallMessage(methodName, null, false);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineImpl(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = FindMessage(methodName, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e, this);
				return null;
			}
			return StartCoroutineImpl(routine, methodName);
		}

		Coroutine StartCoroutineImpl(IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!go.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
				routine.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.root == routine)
					c.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.methodName == methodName)
					c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, -1);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.InvokeTimer { owner = this, method = methodName, due = Engine.Now + time, rate = repeatRate });
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
		}
	}
}
