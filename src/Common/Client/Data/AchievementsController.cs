/*
 * On Attach, reads each achievement's definition and the player's state for it. It records the
 * trigger reference of the achievement's current level in _listeners and then subscribes to player
 * updates. OnUpdate ignores paths that are not recorded and does nothing further for those that
 * are. Detach removes the subscription and requires an earlier Attach.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Warship.Models.Data;
using Warship.Models.Data.Achievements;
using Warship.Models.State.Achievements;

namespace Common.Client.Data
{
    public class AchievementsController : IQuestLinteners
    {
        private readonly Dictionary<string, object> _listeners;
        private PlayerData _player;

        public AchievementsController()
        {
            _listeners = new Dictionary<string, object>();
        }

        public void Attach(PlayerData player)
        {
            _player = player;
            // Cleared so that re-attaching builds the set from the new player's state only.
            _listeners.Clear();

            var data = _player.Handbook.Read<AchievementsData>("achievements");
            var states = _player.Read<Dictionary<string, AchievementState>>("achievements");

            foreach (var pair in data)
            {
                // Every achievement in the handbook needs a matching state entry, and state.Level
                // must be a valid index into Levels, or Attach throws.
                var state = states[pair.Key];
                var levelData = pair.Value.Levels[state.Level];

                // Dictionary.Add throws if two achievements share the same trigger reference.
                _listeners.Add(levelData.Trigger.Reference, new object());
            }

            _player.OnUpdate += OnUpdate;
        }

        public void Detach()
        {
            _player.OnUpdate -= OnUpdate;
        }

        private void OnUpdate(string path)
        {
            if (!_listeners.ContainsKey(path))
            {
                return;
            }
        }
    }
}
