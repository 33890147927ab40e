// Stand-in for the Unity engine: Instantiate, a deep copy that follows the engine's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The fields Unity serializes: public or [SerializeField], not static/const/readonly/[NonSerialized].
		// The engine's own components keep all their state, as their native side does.
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType, 0)
						&& (engine || f.IsPublic || f.IsDefined(typeof(SerializeField))))
						list.Add(f);
			}
			return list;
		}

		// Whether the engine serializes values of this declared type.
		static bool Serializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && depth == 0 && Serializable(t.GetElementType(), 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return depth == 0 && Serializable(t.GetGenericArguments()[0], 1);
			if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t) || t == typeof(object))
				return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
				return false;
			return t.IsSerializable || t.Assembly == typeof(Object).Assembly;
		}

		// A new instance by the parameterless constructor when there is one, as the engine makes them.
		internal static object NewInstance(Type t)
		{
			bool ctor = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			return ctor ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			clone.name = source.name + "(Clone)";
			Transform t = clone.transform;
			if (parent != null)
			{
				t.parentTr = parent;
				parent.children.Add(t);
			}
			if (parent == null || worldStays)
				t.SetPositionAndRotation(source.transform.position, source.transform.rotation);
			if (position.HasValue)
				t.SetPositionAndRotation(position.Value, rotation.Value);
			Engine.Refresh(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform, false);
			map[src] = go;
			map[src.transform] = go.transform;
			go.selfActive = src.selfActive;
			go.placeholder = src.placeholder;
			go.tag = src.tag;
			go.layer = src.layer;
			CopyFields(src.transform, go.transform, map);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				map[c] = go.Attach(c.GetType());
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTr = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			Type t = from.GetType();
			foreach (FieldInfo f in SerializedFields(t))
			{
				if (f.DeclaringType == typeof(Transform) && f.Name == "parentTr")
					continue;
				object value;
				if (Copy(f.GetValue(from), map, 0, out value))
					f.SetValue(to, value);
			}
			if (from is Behaviour)
				((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
		}

		// Copies one serialized value; false when the engine would not serialize it (the new instance keeps its own).
		static bool Copy(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			// A null field stays null in the copy; Unity's serializer has no null for serializable
			// class fields and gives the clone a new default instance.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return true;
			if (value is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped))
					result = mapped;
				return true;
			}
			if (depth > 10)
				return false;
			Type vt = value.GetType();
			if (vt.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(vt.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					object e;
					if (!Copy(src.GetValue(i), map, depth + 1, out e))
						return false;
					dst.SetValue(e, i);
				}
				result = dst;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList dst = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
				{
					object e;
					if (!Copy(item, map, depth + 1, out e))
						return false;
					dst.Add(e);
				}
				result = dst;
				return true;
			}
			if (vt.IsValueType)
				return true;
			object copy = NewInstance(vt);
			foreach (FieldInfo f in SerializedFields(vt))
			{
				object v;
				if (Copy(f.GetValue(value), map, depth + 1, out v))
					f.SetValue(copy, v);
			}
			result = copy;
			return true;
		}
	}
}
