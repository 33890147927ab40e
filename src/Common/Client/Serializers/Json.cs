using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Warship.Models.Data.Awards;
using Warship.Models.Data.Levels;
using Warship.Models.Data.Market;
using Warship.Models.State;

namespace Common.Client.Serializers
{

    public class Json
    {
        private static JsonSerializer Serializer;
        private static JsonSerializerSettings Settings;

        static Json()
        {
            var converters = new JsonConverterCollection
            {
                new TriggerSerializer(),
                new MessageSerializer(),
                new LevelsSerializer(),
                new CounterSerializer(),
                new ConditionSerializer(),
                new PriceSerializer(),
                new RewardSerializer(),
                new EffectSerializer(),
                new ShopSerializer(),
                new ChestsSerializer(),
            };
            Initialize(converters);
        }

        public static void Initialize(JsonConverterCollection converters)
        {
            Settings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                Converters = converters,
                NullValueHandling = NullValueHandling.Ignore
            };
            Serializer = JsonSerializer.Create(Settings);
        }

        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data, Settings);
        }

        public static T Deserialize<T>(byte[] data) where T : class
        {
            using (var stream = new MemoryStream(data))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return Serializer.Deserialize(reader, typeof (T)) as T;
            }
        }

        public static T Deserialize<T>(string data)
        {
            return JsonConvert.DeserializeObject<T>(data, Settings);
        }

        public static object Deserialize(string data)
        {
            return JsonConvert.DeserializeObject(data, Settings);
        }

        public static JToken FromObject(object data)
        {
            return JToken.FromObject(data, Serializer);
        }

        public static T ToObject<T>(JToken data, Action<string> onError = null)
        {
            try
            {
                if (data != null)
                {
                    return data.ToObject<T>(Serializer);
                }
            }
            catch (Exception e)
            {
                onError?.Invoke(e.Message);
#if UNITY_EDITOR
				throw;
#endif
            }
            return default(T);
        }
		internal static T ToRawObject<T>(JToken data)
		{
			return data.ToObject<T>();
		}
	}

	/// <summary>
	/// Reads server replies with the shared settings.
	/// </summary>
	public static class JsonStringExtensions
	{
		public static object Deserialize(this string data)
		{
			return Json.Deserialize(data);
		}

		public static T Deserialize<T>(this string data)
		{
			return Json.Deserialize<T>(data);
		}
	}

	public abstract class JsonCreationConverter<T> : JsonConverter
	{
		protected abstract T Create(Type objectType, JObject jsonObject);

		public override bool CanConvert(Type objectType)
		{
			return typeof(T).IsAssignableFrom(objectType);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
			JsonSerializer serializer)
		{
			JObject jsonObject = JObject.Load(reader);
			T target = Create(objectType, jsonObject);
			serializer.Populate(jsonObject.CreateReader(), target);
			return target;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}
}
