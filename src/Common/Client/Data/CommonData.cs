/*
 * Serves read-only game data from an in-memory cache of JSON collections, addressed by
 * slash-separated paths. UpdateAll has the API load every collection and passes each one to
 * AddCollection, which tidies it and stores it under its name. Read then resolves a path against
 * the stored JSON. A read of a collection that is not stored yet asks the API for it and returns
 * null, so callers see data only after a load has filled the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Client.Controllers;
using Common.Client.Extension;
using Common.Client.Serializers;
using Common.Models.Data;
using Newtonsoft.Json.Linq;

namespace Common.Client.Data
{
    public class CommonData : ICommonData
    {
        private readonly ApiController _api;
        private readonly ICache _cache;
        /// <summary>
        /// Maps a collection name to its JSON; a name like "ships/5" is folded into the "ships"
        /// array at position 5.
        /// </summary>
        private readonly Dictionary<string, JContainer> _cacheDatabase = new Dictionary<string, JContainer>();

        public CommonData(ApiController api, ICache cache)
        {
            this._api = api;
            this._cache = cache;
        }

        public object Read(string path)
        {
            return this.ReadPath(path);
        }

        public T Read<T>(string path)
        {
            var result = this.ReadPath(path);
            return Json.ToObject<T>(result);
        }

        private JToken ReadPath(string path)
        {
            var pathPos = 0;
            var paths = path.Split('/');
            if (paths.Length == 0) return null;
            var collectionName = paths[pathPos++];
            var collection = this.GetCollection(collectionName);
            if (collection == null) return null;
            // A one-segment path returns the whole collection.
            if (paths.Length == 1) return collection;
            var fieldName = paths[pathPos++];
            JToken result;
            if (collection.Type == JTokenType.Array)
            {
                // Array collections are searched by each entry's "id" value, not by position, and
                // the segment must be an integer or int.Parse throws. Example: "ships/3/premium"
                // picks the entry whose id is 3, then reads "premium" from it.
                var findIndex = int.Parse(fieldName);
                result = (collection as JArray).FirstOrDefault(obj => obj["id"].ToObject<Int32>() == findIndex);
            }
            else
            {
                result = collection[fieldName];
            }

            // The remaining segments are walked by GetPath, which yields null for a missing entry
            // or field.
            return result.GetPath(paths.Skip(pathPos));
        }

        private JToken GetCollection(string collectionName)
        {
            if (!this._cacheDatabase.TryGetValue(collectionName, out var document))
            {
                // document was read before the request, so this call returns null on a miss even
                // if the callback runs before GetData returns.
                this._api.GetData(collectionName, data => this.AddCollection(collectionName, data));
            }

            return document;
        }

        private void OnStartLoading(int collectionCount)
        {
        }

        private void AddCollection(string name, JContainer data)
        {
            if (data is JObject)
            {
                // LevelsSerializer parses every key of "levels" as an integer, so the non-numeric
                // "max" key is dropped first.
                if (name == "levels")
                {
                    (data as JObject).Property("max").Remove();
                }
                (data as JObject).Property("_id").Remove();
            }

            if (data is JArray)
            {
                // Array collections are kept sorted by "id".
                data = new JArray((data as JArray).OrderBy(item => (int)item["id"]));
            }

            var parts = name.Split('/');

            if (parts.Length == 1)
            {
                this._cacheDatabase[name] = data;
            }
            else
            {
                name = parts[0];

                if (!this._cacheDatabase.ContainsKey(name))
                {
                    this._cacheDatabase.Add(name, new JArray());
                }

                var index = int.Parse(parts[1]);
                // Pads the array with nulls so that the slot exists. Example: a two-entry array
                // given "ships/5" gains nulls at 2 to 5, and then slot 5 is set.
                while (this._cacheDatabase[name].Count <= index)
                {
                    this._cacheDatabase[name].Add(null);
                }
                this._cacheDatabase[name][index] = data;
            }
        }

        public void UpdateAll(Action onLoad, Action<string> onError = null)
        {
            this._api.LoadAll(this._cache, this.OnStartLoading, this.AddCollection, onLoad, onError);
        }
    }
}
