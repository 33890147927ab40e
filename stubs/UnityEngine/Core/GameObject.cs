// Stand-in for the Unity engine: GameObject (components, activation, tags, layers, lookup).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true;
		internal bool isAsset;
		// A placeholder: the engine made it as a blank (see Placeholders); its missing components are made on request.
		internal bool placeholder;
		internal Scene ownScene;

		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
		/// anything else.
		/// </summary>
		public int layer;

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			Init(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, Engine.creatingAsset);
			foreach (Type t in components)
				if (t != typeof(Transform) && t != typeof(RectTransform))
					AddComponent(t);
		}

		internal GameObject(string name, bool rect, bool asset)
		{
			Init(name, rect, asset);
		}

		void Init(string name, bool rect, bool asset)
		{
			this.name = name;
			isAsset = asset;
			ownScene = Engine.SceneForNewObjects();
			tr = rect ? new RectTransform() : new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.gameObjects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		internal Scene scene { get { return tr.root.gameObject.ownScene; } }

		public bool activeInHierarchy
		{
			get { return !isAsset && ActiveChain(); }
		}

		internal bool ActiveChain()
		{
			for (Transform t = tr; t != null; t = t.parent)
				if (!t.go.selfActive)
					return false;
			return true;
		}

		public void SetActive(bool value)
		{
			if (selfActive == value)
				return;
			selfActive = value;
			Engine.Refresh(this);
		}

		/// <summary>
		/// Any string is compared as it is here, while Unity reports an error for a tag that is not
		/// defined in its tag list.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public Component AddComponent(Type type)
		{
			return Add(type, true);
		}

		internal Component Add(Type type, bool wake)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && !(tr is RectTransform))
					tr.Replace(new RectTransform());
				return tr;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			Component c = Attach(type);
			if (wake)
				Engine.Refresh(this);
			return c;
		}

		// A new component of the type on this object, known to the engine; no callbacks yet.
		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Engine.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return Find(type) ?? Placeholders.Missing(this, type);
		}

		internal Component Find(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			if (list.Count > 0)
				return list[0];
			return includeInactive || ActiveChain() ? (T)(object)Placeholders.Missing(this, typeof(T)) : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			Collect(results, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
			{
				if (!t.go.ActiveChain())
					continue;
				T found = t.go.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !ActiveChain())
				return;
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					list.Add((T)(object)c);
			foreach (Transform child in tr.children)
				child.go.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).CallMessage(methodName, value))
						received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Only an exact name match counts here, while Unity also takes a path separated by '/' and
		/// walks the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.gameObjects.ToArray())
				if (go.name == name && go.activeInHierarchy && !go.destroyed)
					return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, while Unity throws a
		/// UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in Engine.gameObjects)
				if (go.tag == tag && go.activeInHierarchy && !go.destroyed)
					found.Add(go);
			return found.ToArray();
		}
	}
}
