/*
 * Reads values out of JSON by slash-separated routes, stepping into objects by key and into arrays
 * by position. The found token is converted with Json.ToObject. A missing step anywhere yields
 * null, which GetField turns into default(T).
 */
using System.Collections.Generic;
using Common.Client.Serializers;
using Newtonsoft.Json.Linq;

namespace Common.Client.Extension
{
	public static class ExtractFiledExt
	{
		public static T GetField<T>(this JObject document, string route)
		{
            if (string.IsNullOrEmpty(route)) return default(T);
            var parts = route.Split('/');
			return GetField<T>(document, parts);
		}

		public static T GetField<T>(this JObject document, IEnumerable<string> route)
		{
			var result = GetPath(document, route);
			if (result == null) return default(T);
			return Json.ToObject<T>(result);
		}

		public static JToken GetPath(this JToken document, IEnumerable<string> route)
		{
			var parent = document;
			foreach (var field in route)
			{
				// The loop stops at the first missing step; an empty route returns the document
				// itself.
				if (parent == null) return null;
				parent = GetPath(parent, field);
			}
			return parent;
		}

		public static JToken GetPath(this JToken parent, string field)
		{
			if (parent.Type == JTokenType.Object)
			{
				var parentObject = parent as JObject;
				parentObject.TryGetValue(field, out var result);
				return result;
			}

			// Array steps are positions, so "ships/2" is the third element. A non-numeric or
			// out-of-range step gives null, and scalars have no children.
			if (parent.Type == JTokenType.Array)
			{
				int index;
				bool success = int.TryParse(field, out index);
				if (!success) return null;
				var parentArray = parent as JArray;
				if (index < 0 || index >= parentArray.Count) return null;
				return parentArray[index];
			}
			return null;
		}
	}
}
