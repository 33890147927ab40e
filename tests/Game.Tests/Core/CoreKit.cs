/*
 * Gives the core tests a backend, cache and profile that all run in memory with no real network.
 * Kit.Load reads JSON stored beside the test sources. FakeHttp answers GETs from a handbook
 * JObject at once and records POSTs, and Kit.Handbook uses it to fill a CommonData synchronously.
 * TestPlayer reads and writes that JSON by path on a fixed clock, and the action tests run and
 * replay their actions on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Common.Client;
using Common.Client.Controllers;
using Common.Client.Data;
using Common.Client.Extension;
using Common.Client.Serializers;
using Common.Models.Data;
using Common.Models.Results;
using Newtonsoft.Json.Linq;

namespace Game.Tests.Core
{
    /// <summary>
    /// Test data and small fakes: a backend answering from Data/handbook.json, a cache in memory
    /// and a player profile with a fixed clock.
    /// </summary>
    public static class Kit
    {
        public const string Domain = "http://backend/";
        /// <summary>
        /// The date is fixed in UTC so every TestPlayer starts on the same day.
        /// </summary>
        public static readonly DateTime Now = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// CallerFilePath gives the calling source file, and the path goes to the Data folder
        /// beside that file's folder. A caller in tests/Game.Tests/Core reads
        /// tests/Game.Tests/Data, so callers must sit one folder below the project.
        /// </summary>
        public static JObject Load(string name, [CallerFilePath] string here = "")
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "..", "Data", name)));
        }

        public static CommonData Handbook(FakeHttp http, ICache cache)
        {
            // No auth controller is given; the handbook GETs all go through FakeHttp.
            var data = new CommonData(new ApiController(Domain, http, null), cache);
            var loaded = false;
            // FakeHttp calls back before SendGet returns, so UpdateAll finishes inside this call.
            // If loading has not completed by then, the method throws instead of returning the
            // data.
            data.UpdateAll(() => loaded = true, e => throw new Exception(e));
            if (!loaded) throw new Exception("handbook not loaded");
            return data;
        }
    }

    public class MemoryCache : Dictionary<string, string>, ICache
    {
        /// <summary>
        /// A missing key gives null rather than throwing.
        /// </summary>
        public string Get(string key) { return TryGetValue(key, out var value) ? value : null; }
        public void Set(string key, string data) { this[key] = data; }
    }

    /// <summary>
    /// GET api/versions and api/name answer from the handbook JSON (api/ships/i from its ships
    /// array); a POST is kept and answered with success.
    /// </summary>
    public class FakeHttp : IHttpConnection
    {
        public readonly JObject Data;
        public readonly List<string> Gets = new List<string>();
        public string Posted;

        public FakeHttp(JObject data) { Data = data; }

        public void SendGet(string url, Action<string> ok, Action<string> fail)
        {
            var name = url.Substring((Kit.Domain + "api/").Length);
            Gets.Add(name);
            var parts = name.Split('/');
            var data = parts.Length == 2 ? Data[parts[0]][int.Parse(parts[1])] : Data[name];
            // A missing top-level key reads as null and answers with a 404 failure.
            if (data == null) fail("404 " + name); else ok(data.ToString());
        }

        public void SendGet(string url, string header, string value, Action<string> ok, Action<string> fail) { SendGet(url, ok, fail); }

        /// <summary>
        /// Only the latest POST body is kept, and it is answered with success at once.
        /// </summary>
        public void SendPost(string url, string data, Action<string> ok, Action<string> fail) { Posted = data; ok("{\"success\":true}"); }

        public void SendPost(string url, string data, string header, string value, Action<string> ok, Action<string> fail) { SendPost(url, data, ok, fail); }
    }

    /// <summary>
    /// Returns no top state and always allows entry, so top actions can succeed in tests.
    /// </summary>
    public class AlwaysTops : ITops
    {
        public Common.Models.Top.TopState GetTop(string topName) { return null; }
        public bool Enter(IPlayerData player, string topName) { return true; }
    }

    /// <summary>
    /// The profile store of PlayerData (same path reads and writes) without its events, on a fixed
    /// clock, so two replays of the same actions give the same profile.
    /// </summary>
    public class TestPlayer : IPlayerData
    {
        public readonly JObject Data;

        public TestPlayer(JObject data, ICommonData handbook = null, IActionManager actions = null)
        {
            Data = data;
            Handbook = handbook;
            Actions = actions;
        }

        public bool SetUser(string id) { throw new NotSupportedException(); }
        public bool SetUser(object data) { throw new NotSupportedException(); }
        public void CommitUser() { }
        public T Read<T>(string path = "") { return Data.GetField<T>(path); }
        public ITransactionResult Transaction<T>(Func<T, T> change) { throw new NotSupportedException(); }

        /// <summary>
        /// A null from change fails the transaction and writes nothing; otherwise the new value is
        /// stored at the path.
        /// </summary>
        public ITransactionResult Transaction<T>(string path, Func<T, T> change)
        {
            var value = change(Read<T>(path));
            return value == null ? new TransactionResult(false, "Transaction failed") : Update(path, value);
        }

        /// <summary>
        /// Writes the result only when it is not null, and returns it in either case.
        /// </summary>
        public T Change<T>(string path, Func<T, T> change)
        {
            var value = change(Read<T>(path));
            if (value != null) Update(path, value);
            return value;
        }

        public ITransactionResult Update<T>(string path, T newValue)
        {
            // The value is converted to JSON before it is stored, and null stays null. The
            // result's success is what SetField returns, and its change map holds the path and the
            // new JSON.
            var data = newValue == null ? null : Json.FromObject(newValue);
            return new TransactionResult(Data.SetField(path, data), new Dictionary<string, object> { { path, data } });
        }

        /// <summary>
        /// Settable so a test can move the clock; every new player starts at Kit.Now.
        /// </summary>
        public DateTime Now { get; set; } = Kit.Now;
        public ICommonData Handbook { get; }
        public ITops Tops { get; } = new AlwaysTops();
        public IActionManager Actions { get; }
        public IRandom Random { get; } = new Warship.Models.Random();
    }
}
