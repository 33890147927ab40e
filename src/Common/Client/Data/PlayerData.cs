/*
 * Keeps the player's profile as a JSON object and applies changes to it by path. Each change
 * raises OnUpdate with the changed path, plus one "level" event for each level gained from
 * experience. Reads and writes go through GetField and SetField. Update is the write step that the
 * path-based Transaction, Change and ApplyTransaction (the callback handed to CommandManager) all
 * end in. A typed Player view is built lazily from the JSON and dropped on each successful write
 * or profile swap. SetUser installs a profile, the level table from the handbook and the starting
 * level, and raises no level events while doing so.
 */
using System;
using System.Collections.Generic;
using Common.Client.Controllers;
using Common.Client.Extension;
using Common.Client.Serializers;
using Common.Models.Data;
using Common.Models.Results;
using Newtonsoft.Json.Linq;
using Warship.Models.Data.Levels;
using Warship.Models.State;
using Random = Warship.Models.Random;

namespace Common.Client.Data
{
	public class PlayerData : IPlayerData
	{
		/// <summary>
		/// Starts with an empty handler so it can be raised without a null check.
		/// </summary>
		public event Action<string> OnUpdate = a => { };

        /// <summary>
        /// The last level for which "level" events were raised.
        /// </summary>
        private int _level;
        private JObject _player;
        /// <summary>
        /// A cached, deserialized view of _player; null means it is rebuilt on the next read.
        /// </summary>
        private Player _playerRoot;

        private readonly ApiController _api;
        private readonly IAuthController _auth;

        /// <summary>
        /// The level table; while it is null, GetLevel returns 0.
        /// </summary>
        private LevelsData _levels;

        public PlayerData(ApiController api, IAuthController auth, ICommonData commonData, ITops tops)
        {
            this._auth = auth;
            this._api = api;

            this.Actions = new ActionManager(this._api);
            // ApplyTransaction is handed over so that the results of commands are written back
            // into this profile.
            this.Commands = new CommandManager(this._api, this.Actions as ActionManager, this.ApplyTransaction);
            this.Handbook = commonData;
            this.Random = new Random();
            this.Tops = tops;
        }

        /// <summary>
        /// This constructor leaves api, auth and commands unset: the profile is changed without
        /// raising the client's events.
        /// </summary>
        public PlayerData(JObject data, ICommonData commonData, ITops tops)
        {
            // _levels stays null here, so Level stays 0 until SetUser(object) runs.
            this._player = data;
            this.Handbook = commonData;
            this.Random = new Random();
            this.Tops = tops;
        }

        public Player Player
        {
            get
            {
                if (this._playerRoot != null) return this._playerRoot;
                // The error callback is null-safe because the data-only constructor leaves _api
                // unset.
                this._playerRoot = Json.ToObject<Player>(this._player, e => this._api?.CallError(e));
                // Id is filled from the profile's "_id" field after the rest has been converted.
                this._playerRoot.Id = this.Read<string>("_id");
                return this._playerRoot;
            }
        }

        private int GetLevel()
        {
            var exp = this.Read<int>("experience");
            if (this._levels == null) return 0;
            return LevelsData.GetLevel(exp, this._levels);
        }

        private void HandleExperience(string path)
        {
            // Any path containing the substring counts, e.g. "experience" or "stats/experience".
            if (!path.Contains("experience")) return;
            var level = this.GetLevel();
            // Example: going from level 3 to 5 raises "level" twice, for 4 and 5. If the level did
            // not rise, no event fires, but _level is still set to the new value.
            this._level++;
            while (this._level <= level)
            {
                this.OnUpdate("level");
                this._level++;
            }

            this._level = level;
        }

        public void ApplyTransaction(TransactionResult result)
        {
            // Failed results are ignored entirely. Otherwise every changed path is written through
            // Update, so each path raises its own OnUpdate.
            if (!result.Success) return;

            foreach (var res in result.Result)
            {
                this.Update(res.Key, res.Value);
            }
        }

        public bool SetUser(string authData)
        {
            // Returns true at once; the profile is installed only when the login callback delivers
            // it. _auth is set only by the first constructor.
            this._auth.Login(authData, playerData => this.SetUser(playerData as JObject));
            return true;
        }

        public bool SetUser(object data)
        {
            var db = data as JObject;
            if (db == null) return false;
            this._player = db;
            // Clearing the cached view forces Player to be rebuilt from the new profile.
            this._playerRoot = null;
            // If the handbook has no "levels" yet, this is null and GetLevel returns 0.
            this._levels = this.Handbook.Read<LevelsData>("levels");
            // The level is set directly, so a new profile raises no "level" events. The OnUpdate
            // with an empty path then signals a whole-profile change.
            this._level = this.GetLevel();
            this.OnUpdate(string.Empty);
            return true;
        }

        public void CommitUser()
        {
            throw new NotSupportedException();
        }

        public T Read<T>(string path = "")
        {
            // An empty path gives default(T), not the whole profile.
            return this._player.GetField<T>(path);
        }

        public ITransactionResult Transaction<T>(Func<T, T> change)
        {
            // Round-trips the whole profile through T and installs the result with SetUser, so
            // listeners get one empty-path update and no level events.
            this.SetUser(Json.FromObject(change(this._player.ToObject<T>())));
            return new TransactionResult(true, "Replace player");
        }

        public ITransactionResult Transaction<T>(string path, Func<T, T> change)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new TransactionResult(false, "Wrong path");
            }

            var route = path.Split('/');
            // A missing field reaches change as default(T); a null result from change aborts
            // without writing.
            var field = this._player.GetField<T>(route);
            var newField = change(field);
            if (newField == null)
            {
                return new TransactionResult(false, "Transaction failed");
            }

            return this.Update(path, newField);
        }

        public T Change<T>(string path, Func<T, T> change)
        {
            if (string.IsNullOrEmpty(path))
            {
                return default(T);
            }

            var route = path.Split('/');
            var field = this._player.GetField<T>(route);
            var newField = change(field);
            if (newField == null)
            {
                return default(T);
            }

            // The result of Update is not checked; the new value is returned either way.
            this.Update(path, newField);
            return newField;
        }

        public ITransactionResult Update<T>(string path, T newValue)
        {
            // Raised before the write, whether or not the write succeeds, and only when the object
            // was built with an API.
            if (this._api != null) DrataVia.App.EventsManager.Raise(EventLogic.PlayerStatsUpdate);

            if (newValue == null)
            {
                // Null is stored as a JSON null and returned in the result; this branch returns
                // before the cache reset and the events below.
                if (!this._player.SetField(path, null))
                {
                    return (TransactionResult)false;
                }
                return new TransactionResult(true, new Dictionary<string, object> { { path, null } }, string.Empty, null);
            }

            var data = Json.FromObject(newValue);
            if (!this._player.SetField(path, data))
            {
                return (TransactionResult)false;
            }

            // The cache is cleared before OnUpdate so that listeners reading Player see the new
            // value; the level check runs after.
            this._playerRoot = null;
            this.OnUpdate(path);
            this.HandleExperience(path);
            return new TransactionResult(true, new Dictionary<string, object> { { path, data } }, string.Empty, null);
        }

        /// <summary>
        /// The current time in UTC.
        /// </summary>
        public DateTime Now => DateTime.Now.ToUniversalTime();
        public CommandManager Commands { get; private set; }

        public ICommonData Handbook { get; private set; }
        public ITops Tops { get; private set; }
        public IActionManager Actions { get; private set; }
        public IRandom Random { get; private set; }

		public int Level => this._level;
	}
}
