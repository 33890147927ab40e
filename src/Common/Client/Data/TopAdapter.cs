/*
 * Holds one leaderboard's definition and its latest state, with _list kept as that state's players
 * sorted by descending score. Refresh accepts a new state only for the same top name. Enter tests
 * whether the player's current score earns a place and, if it does, writes the player into the
 * state locally. Init registers the player with the top through the Tops action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models.Data;
using Common.Models.Top;
using Warship.Models.Tops;

namespace Common.Client.Data
{
    public class TopAdapter
    {
        private readonly TopData _data;
        private TopState _state;

        private List<PlayerTopState> _list;

        public TopAdapter(TopData data, TopState state)
        {
            _data = data;
            _state = state;

            _list = new List<PlayerTopState>();
        }

        public void Refresh(TopState state)
        {
            if (state == null)
            {
                return;
            }

            // A state for a different top is ignored, so the current state must never be null.
            if (!string.Equals(state.Name, _state.Name))
            {
                return;
            }

            _state = state;
            UpdateList();
        }

        public void Init(IPlayerData player)
        {
            var actions = player.Actions.Root as Warship.Models.Actions.RootActions;

            actions.Tops.Init(player, Name);
        }

        public bool Enter(IPlayerData player)
        {
            var score = _data.GetValue(player);
            // A score below 1 never enters.
            if (score < 1)
            {
                return false;
            }

            var self = new PlayerTopState
            {
                Name = player.Read<string>("name"),
                PlayerId = player.Read<string>("_id"),
                Score = score
            };

            bool needSave = false;
            // While there is room, any score above MinScore enters: with Size 10, 7 players and
            // MinScore 1, a score of 5 qualifies.
            if (_state.Players.Count < _data.Size && score > _data.MinScore)
            {
                needSave = true;
            }
            else
            {
                // When the top is full, the score must beat at least one listed player; with
                // listed scores 9 and 3, a score of 5 qualifies because it beats 3.
                foreach (var item in _list)
                {
                    if (item.Score < score)
                    {
                        needSave = true;
                        break;
                    }
                }
            }

            if (needSave)
            {
                // Keyed by player id, so entering again replaces the player's own earlier score
                // rather than adding a row; the list is not trimmed to Size here.
                _state.Players[self.PlayerId] = self;
                UpdateList();
            }

            return needSave;
        }

        private void UpdateList()
        {
            _list = _state.Players.Values.ToList();
            // Comparing x1 with x0 sorts in descending order, so scores 3, 9, 5 become 9, 5, 3.
            _list.Sort((x0, x1) => x1.Score.CompareTo(x0.Score));
        }

        public List<PlayerTopState> List
        {
            get { return _list; }
        }

        public TopState State
        {
            get { return _state; }
        }

        public string Name
        {
            get { return _state.Name; }
        }
    }
}
