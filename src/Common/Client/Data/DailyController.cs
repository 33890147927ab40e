/*
 * Runs daily quest checks when player data changes. Attach lets the DailyQuests action refresh the
 * current quests, and records for each quest the first segment of its reference path. OnUpdate
 * then executes every quest whose recorded segment matches the changed path and raises Executed
 * for each success. Currents and Replace read the "daily" handbook entry directly, and Attach
 * detaches any previous player first.
 */
using System;
using Common.Client.Controllers;
using Common.Models.Data;
using Warship.Models.Data.Quests;
using Warship.Models.State.Quests;
using Warship.Models.Actions;
using System.Collections.Generic;
using Common.Models.Results;

namespace Common.Client.Data
{
    public class DailyController : IQuestLinteners
    {
        private readonly List<KeyValuePair<string, string>> _listenDaily;
        private readonly ApiController _api;
        private PlayerData _player;
        private RootActions _actions;

        public event Action<string> Executed = (a) => { };

        public DailyController(ApiController api)
        {
            _api = api;
            _listenDaily = new List<KeyValuePair<string, string>>();
        }

        public void Attach(PlayerData player)
        {
            if (_player != null)
            {
                Detach();
            }

            _player = player;
            // DailyQuests is reached through the player's root action node, which must be a
            // RootActions.
            _actions = _player.Actions.Root as RootActions;

            _listenDaily.Clear();
            Dictionary<string, QuestData> list;
            _actions.DailyQuests.Update(player, out list);
            foreach (var pair in list)
            {
                // Only the first segment is kept: a reference of "statistics/kills" is stored as
                // "statistics", so any update under that branch rechecks the quest.
                var parentPath = pair.Value.Reference.Split('/')[0];
                _listenDaily.Add(new KeyValuePair<string, string>(parentPath, pair.Key));
            }

            _player.OnUpdate += OnUpdate;
        }

        private void OnUpdate(string path)
        {
            // A changed path such as "statistics/kills/total" reduces to "statistics"; a path with
            // no slash is used whole.
            var reference = path.Split('/')[0];
            var activeList =
                _listenDaily.FindAll(i => i.Key == reference);

            if (activeList.Count == 0)
            {
                return;
            }

            foreach (var item in activeList)
            {
                // Each matching quest is tried separately; Executed is raised only for those whose
                // execution reports success.
                var result = _actions.DailyQuests.Execute(_player, item.Value);
                if (result.Success)
                {
                    Executed(item.Value);
                }
            }
        }

        public Dictionary<string, QuestData> Currents()
        {
            var daily = _player.Handbook.Read<DailyData>("daily");
            return daily.Currents(_player);
        }

        public Dictionary<string, QuestData> Replace(string questId)
        {
            var daily = _player.Handbook.Read<DailyData>("daily");
            // Replaces the quest and then returns the list as it stands after the change.
            daily.Replace(_player, questId);

            return daily.Currents(_player);
        }

        public void Detach()
        {
            if (_player == null)
            {
                return;
            }
            _player.OnUpdate -= OnUpdate;
            // Clearing the player makes a second Detach a no-op, which lets Attach call Detach
            // unconditionally.
            _player = null;
        }
    }
}
