// Stand-in for the Unity engine: the script attributes, JsonUtility, UnityException, UnityEngine.Serialization and UnityEngine.Assertions.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		/// <summary>
		/// Only the one-type constructor here; Unity's RequireComponent also takes two or three
		/// types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float height) { }
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		/// <summary>
		/// The bounds are dropped in this stub; Unity's RangeAttribute keeps them as min and max.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	// Serializes as the engine does: fields only (public or [SerializeField]), never properties or [NonSerialized] fields.
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
		};

		static readonly JsonSerializerOptions indented = new JsonSerializerOptions(options) { WriteIndented = true };

		static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
				return;
			info.Properties.Clear();
			foreach (FieldInfo f in Cloner.SerializedFields(info.Type))
			{
				JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
				p.Get = f.GetValue;
				p.Set = f.SetValue;
				info.Properties.Add(p);
			}
		}

		public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? indented : options);
		public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options);
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		/// <summary>
		/// The old name is dropped in this stub; Unity's attribute keeps it as oldName.
		/// </summary>
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}

namespace UnityEngine.Assertions
{
	// The game imports the namespace and calls nothing in it.
	public static class Assert
	{
	}
}
