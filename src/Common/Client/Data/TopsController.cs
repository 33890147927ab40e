/*
 * Manages every leaderboard available to the attached player. Attach builds a TopAdapter for each
 * handbook top whose condition passes and indexes it both by top name and by its cache path. A
 * player update to "statistics" retries entry into every top, while an update to a top's cache
 * path retries only that top. TryEnter goes through the Tops action and raises OnEntered on
 * success, Refresh pulls a top's state from the API, and Detach nulls both dictionaries.
 */
using System;
using System.Collections.Generic;
using Common.Client.Controllers;
using Common.Models.Data;
using Common.Models.Top;
using Warship.Models.Actions;
using Warship.Models.Tops;

namespace Common.Client.Data
{
    public class TopsController : ITops, IQuestLinteners
    {
        private const string ParentName = "statistics";
        private Dictionary<string, TopAdapter> _tops;
        private Dictionary<string, TopAdapter> _topsPath;

        private readonly ApiController _api;

        private PlayerData _player;

        public event Action<string> OnEntered = (a) => { };

        public TopsController(ApiController api)
        {
            _api = api;
            _player = null;
        }

        public void Attach(PlayerData player)
        {
            if (_player != null)
            {
                Detach();
            }
            _player = player;

            _tops = new Dictionary<string, TopAdapter>();
            _topsPath = new Dictionary<string, TopAdapter>();

            var data = _player.Handbook.Read<TopsData>("tops");
            foreach (var pair in data)
            {
                // A top with no condition is always included; one whose condition fails for this
                // player is skipped entirely.
                if (pair.Value.Condition != null && !pair.Value.Condition.Check(player))
                {
                    continue;
                }

                // Each top starts with an empty local state and MinScore 1 until Refresh brings
                // the server's state.
                var adapter = new TopAdapter(
                    pair.Value,
                    new TopState
                    {
                        Name = pair.Key,
                        MinScore = 1
                    });

                adapter.Init(player);
                // Add throws if two tops share a cache path or name.
                _topsPath.Add(pair.Value.Cache, adapter);
                _tops.Add(pair.Key, adapter);
            }

            _player.OnUpdate += OnUpdate;
        }

        public void Detach()
        {
            _tops = null;
            _topsPath = null;
            if (_player != null)
            {
                _player.OnUpdate -= OnUpdate;
                _player = null;
            }
        }

        public void Refresh(string topName, Action<List<PlayerTopState>> onRefresh, Action<string> onError = null)
        {
            _api.GetTop(topName, (state) =>
            {
                // The adapter is found by the name in the returned state, while the list handed to
                // onRefresh is looked up by the requested name; either name must have been
                // attached or a KeyNotFoundException is thrown.
                var adapter = _tops[state.Name];
                adapter.Refresh(state);
                TryEnter(state.Name);

                onRefresh(_tops[topName].List);
            }, onError);
        }

        private void OnUpdate(string path)
        {
            // Matched against the whole path: "statistics" retries every top, but
            // "statistics/kills" reaches a top only if that top's cache path is exactly that
            // string.
            if (path.Equals(ParentName))
            {
                foreach (var topName in _tops.Keys)
                {
                    TryEnter(topName);
                }
            }
            else
            {
                if (!_topsPath.ContainsKey(path))
                {
                    return;
                }

                var adapter = _topsPath[path];
                TryEnter(adapter.Name);
            }
        }

        private void TryEnter(string topName)
        {
            var actions = _player.Actions.Root as RootActions;

            var result = actions.Tops.Enter(_player, topName);
            if (result.Success)
            {
                OnEntered(topName);
            }
        }

        public TopState GetTop(string topName)
        {
            // Unknown names return null instead of throwing.
            return _tops.ContainsKey(topName) ? _tops[topName].State : null;
        }

        public List<PlayerTopState> GetList(string topName)
        {
            return _tops.ContainsKey(topName) ? _tops[topName].List : null;
        }

        public bool Enter(IPlayerData player, string topName)
        {
            // An unknown top name throws KeyNotFoundException.
            var adapter = _tops[topName];
            return adapter.Enter(_player);
        }
    }
}
