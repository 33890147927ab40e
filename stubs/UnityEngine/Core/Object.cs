// Stand-in for the Unity engine: UnityEngine.Object (identity, destruction, Instantiate, Find).

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objName = "";
		internal bool destroyed;
		internal bool destroyPending;

		internal static int lastId { get { return nextId; } }

		/// <summary>
		/// A destroyed object still reports its name here, while Unity throws a
		/// MissingReferenceException.
		/// </summary>
		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		public int GetInstanceID()
		{
			return id;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aa = Alive(a), ba = Alive(b);
			if (!aa || !ba)
				return aa == ba;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public static void Destroy(Object obj)
		{
			if (!Alive(obj) || obj.destroyPending)
				return;
			obj.destroyPending = true;
			Engine.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component)
				go = ((Component)target).gameObject;
			if (go == null)
				return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.ownScene = SceneManagement.SceneManager.dontDestroyScene;
		}

		// The first live component of the type on an active object.
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		// Every live component of the type on active objects.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are gathered, so FindObjectsOfType<GameObject>() is always empty
			// here, while Unity returns the active GameObjects.
			var found = new System.Collections.Generic.List<T>();
			foreach (GameObject go in Engine.gameObjects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T)
							found.Add((T)(Object)c);
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false, position, rotation);
		}
	}
}
