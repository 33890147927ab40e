// Stand-in for the Unity engine: Resources (read from Engine.ResourcesFolder), AssetBundle (registered or blank assets), TextAsset, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];

		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public class ScriptableObject : Object
	{
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// A TextAsset from a file of that path (any extension), a ScriptableObject from a JSON file of its fields, else a blank.
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object found;
			if (cache.TryGetValue(key, out found) && Object.Alive(found))
				return found;
			string name = Path.GetFileName(path);
			string file = FindFile(path);
			// For other types, a path with no file still gives a blank placeholder, where Unity's
			// Resources.Load returns null.
			if (type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (file == null)
					return null;
				if (type == typeof(TextAsset))
					found = new TextAsset { name = name, data = File.ReadAllBytes(file) };
				else
				{
					found = (Object)Activator.CreateInstance(type, true);
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
						ReadFields(found, doc.RootElement);
					found.name = name;
					Placeholders.FillAsset(found);
				}
			}
			else
				found = Placeholders.Asset(type, name);
			cache[key] = found;
			return found;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing and is done at once; Unity's call unloads assets that nothing
			// references.
			return new AsyncOperation { isDone = true };
		}

		static string FindFile(string path)
		{
			if (string.IsNullOrEmpty(Engine.ResourcesFolder))
				return null;
			string full = Path.Combine(Engine.ResourcesFolder, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
					return f;
			return null;
		}

		static void ReadFields(object target, JsonElement json)
		{
			foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
			{
				JsonElement value;
				if (json.TryGetProperty(f.Name, out value))
					f.SetValue(target, Read(value, f.FieldType));
			}
		}

		static object Read(JsonElement json, Type t)
		{
			// References to engine objects are never read from the JSON and stay null until
			// FillAsset blanks them, whereas a Unity asset keeps its references.
			if (json.ValueKind == JsonValueKind.Null || typeof(Object).IsAssignableFrom(t))
				return null;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return JsonSerializer.Deserialize(json.GetRawText(), t, options);
			Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (element != null)
			{
				var items = new List<object>();
				foreach (JsonElement e in json.EnumerateArray())
					items.Add(Read(e, element));
				IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; i++)
				{
					if (t.IsArray)
						list[i] = items[i];
					else
						list.Add(items[i]);
				}
				return list;
			}
			object result = Cloner.NewInstance(t);
			ReadFields(result, json);
			return result;
		}
	}

	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The art is not shipped: any bundle file gives a bundle of the assets the start registered, and blanks.
		public static AssetBundle LoadFromFile(string path)
		{
			// The file is never opened, so a path with no file still gives a bundle, where Unity
			// returns null.
			return new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			string key = type.FullName + ":" + name;
			Object found;
			if (!assets.TryGetValue(key, out found) || !Alive(found))
				assets[key] = found = Registered(name, type) ?? Placeholders.Asset(type, name);
			return found;
		}

		static Object Registered(string name, Type type)
		{
			Object asset;
			if (!Engine.registeredAssets.TryGetValue(name, out asset) || !Alive(asset))
				return null;
			if (type.IsInstanceOfType(asset))
				return asset;
			GameObject go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in assets.Values)
					if (Alive(o))
						Engine.DestroyNow(o is Component ? ((Component)o).gameObject : o);
			assets.Clear();
			destroyed = true;
		}
	}
}
