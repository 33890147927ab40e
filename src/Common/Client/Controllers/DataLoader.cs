/*
 * Loads named data collections from the server and keeps each raw reply in the cache, reusing a
 * cached copy while its version number is unchanged. UpdateAll first fetches a version map.
 * StartLoading compares that map with the cached one: unchanged collections are handed to onLoad
 * straight from the cache, and the others go into a download list. LoadAll then sends one GET per
 * name, and OnLoad counts the replies so that onEnd fires when the count is reached. The shared
 * counters mean only one update should run at a time, and the new version map is cached only after
 * that final count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Client.Serializers;
using Common.Models.Data;
using Newtonsoft.Json.Linq;

namespace Common.Client.Controllers
{
    internal class DataLoader
    {
        /// <summary>
        /// Cache key for the version map saved after the last complete update.
        /// </summary>
        private const string versionKey = "version";
        private readonly ICache _cache;
        private readonly string _domain;
        private readonly Action<string> _error;
        private readonly IHttpConnection _connection;
        private readonly Action<string> _message;
        private readonly string _versionUrl;
        private readonly string _apiUrl;
        /// <summary>
        /// Progress counters shared by all callbacks of one update; StartLoading resets both, so
        /// the starting value of 13 is replaced before any reply is counted.
        /// </summary>
        private int _downloadedCollections;
        private int _numCollections = 13;
        
        public DataLoader(IHttpConnection http, string domain, ICache cache, Action<string> messageCallback,
            Action<string> errorCallback)
        {
            _connection = http;
            _domain = domain;
            _cache = cache;
            _message = messageCallback;
            _error = errorCallback;
            _apiUrl = _domain + "api/";
            _versionUrl = _domain + "api/versions";
        }

        public void UpdateAll(Action<int> onStart, Action<string, JContainer> onLoad, Action onEnd)
        {
            _connection.SendGet(_versionUrl, versionRaw =>
            {
                StartLoading(onStart, versionRaw, onLoad, onEnd);
            }, _error);
        }

        private JObject ReadRawVersions(string raw)
        {
            // The server's "_id" entry is not a collection, so it is dropped before names are
            // compared or downloaded.
            var versionNow = Json.Deserialize(raw) as JObject;
            versionNow.Remove("_id");
            JToken ships;
            // The "ships" array is flattened into one key per element. For example,
            // {"items":2,"ships":[3,5]} becomes {"items":2,"ships/0":3,"ships/1":5}, and each key
            // is later fetched as api/ships/0 and so on.
            if (versionNow.TryGetValue("ships", out ships))
            {
                var jArray = ships as JArray;
                for (var i = 0; i < jArray.Count; i++)
                {
                    versionNow.Add("ships/" + i, (int) jArray[i]);
                }

                versionNow.Remove("ships");
            }

            return versionNow;
        }

        private void StartLoading(Action<int> onStart, string versionRaw, Action<string, JContainer> onLoad, Action onEnd)
        {
            var versionNow = ReadRawVersions(versionRaw);

            JObject versionCache = null;
            var cacheVersionRaw = _cache.Get(versionKey);
            if (cacheVersionRaw != null)
            {
                versionCache = Json.Deserialize(cacheVersionRaw) as JObject;
            }

            // With no cached version map, every key is downloaded; otherwise only changed or
            // uncached keys are.
            var list = versionCache == null
                ? versionNow.Properties().Select(property => property.Name).ToList()
                : MakeDownloadList(onLoad, versionNow, versionCache);
            // The count passed to onStart excludes collections already delivered from the cache,
            // and those deliveries happen before onStart is called.
            onStart(list.Count());

            _downloadedCollections = 0;
            _numCollections = list.Count();
            // With nothing to fetch, onEnd fires at once and the stored version map is left
            // unchanged.
            if (_numCollections == 0)
            {
                onEnd();
                return;
            }

            LoadAll(list, onLoad, () =>
            {
                // The version map is stored only after every download has been counted, so an
                // update cut short is compared against the old map next time.
                _cache.Set(versionKey, versionNow.ToString());
                onEnd();
            });
        }

        private List<string> MakeDownloadList(Action<string, JContainer> onLoad, JObject versionNow, JObject versionCache)
        {
            var list = new List<string>();
            foreach (var pair in versionNow)
            {
                // A collection is reused only when both maps hold an equal version for it and its
                // data is still cached; a missing cache entry forces a download even if the
                // versions match.
                if (versionCache[pair.Key] != null && Equals(versionCache[pair.Key], pair.Value))
                {
                    var data = _cache.Get(pair.Key);
                    if (data != null)
                    {
                        onLoad(pair.Key, Json.Deserialize(data) as JContainer);
                        _message("Cache: " + pair.Key);
                    }
                    else
                    {
                        list.Add(pair.Key);
                    }
                }
                else
                {
                    list.Add(pair.Key);
                }
            }

            return list;
        }

        private void OnLoad(string name, string data, Action<string, JContainer> onLoad, Action onEnd)
        {
            try
            {
                var jContainer = Json.Deserialize(data) as JContainer;
                // The raw text is cached only after it parses; a parse exception goes to the error
                // callback and skips onLoad for that collection.
                _cache.Set(name, data);
                onLoad(name, jContainer);
                _message("Load: " + name);
            }
            catch (Exception exception)
            {
                _error(exception.Message);
            }

            // Counted whether or not parsing succeeded, so a bad reply still lets onEnd fire;
            // requests that fail through _error never reach this method.
            _downloadedCollections++;

            if (_downloadedCollections >= _numCollections)
            {
                onEnd();
            }
        }

        private void LoadAll(List<string> collections, Action<string, JContainer> onLoad, Action onEnd)
        {
            foreach (var collectionName in collections)
            {
                // Each callback keeps its own collection name for OnLoad.
                var cn = collectionName;
                _connection.SendGet(_apiUrl + cn, data => { OnLoad(cn, data, onLoad, onEnd); }, _error);
            }
        }
    }
}
