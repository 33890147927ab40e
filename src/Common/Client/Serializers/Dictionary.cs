/*
 * Builds dictionary-shaped data, such as the shop and chest tables, from a JSON object. Each
 * property value is converted to the element type and added under the property name.
 */
using System;
using System.Collections.Generic;
using Common.Client.Serializers;
using Common.Models.Data;
using Common.Models.Reward;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Warship.Models.Data.Market;

namespace Common.Client.Serializers
{
    public class ShopSerializer : DictionarySerializer<Shop, ShopItem>{}
    public class ChestsSerializer : DictionarySerializer<Warship.Models.Data.Chest.Chests, Warship.Models.Data.Chest.ChestData>{}
    public class DictionarySerializer<T, TElem> : JsonCreationConverter<T>
    {
        protected override T Create(Type objectType, JObject data)
        {
            // T needs a public parameterless constructor and must implement IDictionary<string,
            // TElem>, or the cast gives null.
            var result = Activator.CreateInstance<T>();
            var resultObject = result as IDictionary<string, TElem>;
            data.Remove("_id");
            foreach (var property in data)
            {
                if (property.Key == "_id") continue;
                resultObject.Add(property.Key, Json.ToObject<TElem>(property.Value));
            }

            return result;
        }
    }
}
