// Stand-in for the Unity engine: art and prefabs are not shipped, so missing assets and wiring become blank placeholders.
// A placeholder GameObject (blank prefab, blank field child, their copies) asked for a concrete engine component it lacks gets a blank
// one; the game's own components are not made up (the code tests their presence: Boot hides what has a BaseUI).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		internal const int Depth = 3;

		// A blank asset of the type: a prefab (carrying the component) for GameObject and component types.
		internal static Object Asset(Type type, string name, int depth = Depth)
		{
			if (type == typeof(GameObject) || type == typeof(Object))
				return Prefab(name, new Type[0]);
			if (type.IsAbstract || type.IsInterface)
				type = ConcreteNamed(type, name);
			if (type == null)
				return null;
			if (typeof(Component).IsAssignableFrom(type))
				return Prefab(name, new[] { type }).GetComponent(type);
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			if (o is ScriptableObject)
				FillObject(o, null, depth);
			return o;
		}

		// A prefab asked for by an abstract component type carries the concrete subclass of that name, as the
		// bundle's prefab of that name would (e.g. "Player" for a PhotonObj).
		static Type ConcreteNamed(Type type, string name)
		{
			foreach (Type t in type.Assembly.GetTypes())
				if (t.Name == name && !t.IsAbstract && type.IsAssignableFrom(t))
					return t;
			return null;
		}

		internal static GameObject Prefab(string name, Type[] components)
		{
			bool was = Engine.creatingAsset;
			Engine.creatingAsset = true;
			try
			{
				GameObject go = new GameObject(name, components);
				go.placeholder = true;
				Fill(go, Depth);
				return go;
			}
			finally
			{
				Engine.creatingAsset = was;
			}
		}

		// The blank component a placeholder gets when asked for a concrete engine type it lacks; null for other objects and types.
		internal static Component Missing(GameObject go, Type type)
		{
			if (!go.placeholder || go.destroyed || type.IsAbstract || type.Assembly != typeof(Component).Assembly || !typeof(Component).IsAssignableFrom(type))
				return null;
			Component c = go.Add(type, false);
			Fill(c, Depth);
			Engine.Refresh(go);
			return c;
		}

		internal static void FillAsset(Object asset)
		{
			FillObject(asset, null, Depth);
		}

		internal static void Fill(GameObject go, int depth)
		{
			foreach (Component c in go.components.ToArray())
				Fill(c, depth);
		}

		internal static void Fill(Component c, int depth)
		{
			bool was = Engine.creatingAsset;
			Engine.creatingAsset = c.gameObject.isAsset;
			try
			{
				FillObject(c, c.gameObject, depth);
			}
			finally
			{
				Engine.creatingAsset = was;
			}
		}

		// Sets each null serialized field (public or [SerializeField]; only [SerializeField] on the engine's own types) to a blank
		// of its type; arrays and lists to empty ones.
		static void FillObject(object target, GameObject owner, int depth)
		{
			if (depth <= 0)
				return;
			foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
			{
				bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
				if (!f.IsDefined(typeof(SerializeField)) && (engine || !f.IsPublic))
					continue;
				Type t = f.FieldType;
				object value = f.GetValue(target);
				if (value != null && !(value is Object && !Object.Alive((Object)value)))
				{
					if (!(value is Object) && !t.IsValueType && !(value is string) && !(value is IEnumerable))
						FillObject(value, owner, depth - 1);
					continue;
				}
				if (t == typeof(string))
					value = "";
				else if (t.IsArray)
					value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					value = Activator.CreateInstance(t);
				else if (typeof(Object).IsAssignableFrom(t))
					value = Blank(t, f.Name, owner, depth);
				else if (!t.IsValueType && !t.IsAbstract)
				{
					value = Cloner.NewInstance(t);
					FillObject(value, owner, depth - 1);
				}
				if (value != null)
					f.SetValue(target, value);
			}
		}

		// A blank for an engine-object field: a child GameObject (named after the field) carrying the type, or a blank asset.
		static Object Blank(Type t, string fieldName, GameObject owner, int depth)
		{
			bool sceneObject = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
			if (!sceneObject)
				return Asset(t, fieldName, depth - 1);
			if (t.IsAbstract || t.IsInterface || owner == null || depth <= 1)
				return null;
			GameObject child = new GameObject(fieldName, typeof(RectTransform).IsAssignableFrom(t) || owner.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			child.selfActive = false;
			child.placeholder = true;
			child.transform.SetParent(owner.transform, false);
			Component c = t == typeof(GameObject) ? null : child.AddComponent(t);
			Fill(child, depth - 1);
			child.selfActive = true;
			Engine.Refresh(child);
			return c != null ? (Object)c : child;
		}
	}
}
