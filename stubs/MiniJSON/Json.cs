// Stand-in for MiniJSON: Json.Serialize/Deserialize with MiniJSON's shapes (Dictionary<string, object>, List<object>, long, double, string, bool, null), parsed by Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		/// <summary>Text that is not JSON gives null.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				var token = JsonConvert.DeserializeObject<JToken>(json, settings);
				return token == null ? null : ToPlain(token);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			// Newtonsoft writes other objects as JSON objects of their public members, while
			// MiniJSON writes their ToString() as a JSON string.
			return JsonConvert.SerializeObject(obj);
		}

		static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					var dict = new Dictionary<string, object>();
					foreach (var property in (JObject)token)
						dict[property.Key] = ToPlain(property.Value);
					return dict;
				case JTokenType.Array:
					var list = new List<object>();
					foreach (var item in token)
						list.Add(ToPlain(item));
					return list;
				case JTokenType.Integer:
					return (long)token;
				case JTokenType.Float:
					return (double)token;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
