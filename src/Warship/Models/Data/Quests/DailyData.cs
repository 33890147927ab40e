/*
 * Keeps a rotating set of daily quests per player, read from the "daily" path as a dictionary from
 * task key to TimeQuestState, holding at most MaxCount entries (3 by default). Update drops
 * inactive quests older than ReplaceTime hours (22 by default), clearing their stored state, then
 * fills free slots with random eligible tasks. Currents lists the held quests without changing
 * them, Execute refills and then tries to complete each held quest, and Replace swaps out one
 * quest.
 */
namespace Warship.Models.Data.Quests
{
    using System.Collections.Generic;
    using System.Linq;

    using Common.Models.Data;
    using Common.Models.Results;
    using Warship.Models.State.Quests;

    public class DailyData
    {
        private const string Path = "daily";
        public const string Route = "daily/";

        /// <summary>
        /// Tag passed to player.Random.Range when a new quest is drawn.
        /// </summary>
        private const string Random = "daily_quest";
    
        public DailyData()
        {
            this.MaxCount     = 3;
            this.ReplaceTime  = 22;
        }
        
        public Dictionary<string, DailyQuestData> Tasks { get; set; }

        public int MaxCount { get; set; }
        
        public int ReplaceTime { get; set; }

        /// <summary>
        /// Returns false when nothing is stored yet, true when fewer than MaxCount quests are held,
        /// and otherwise true only if some inactive quest started more than ReplaceTime hours ago;
        /// active quests never count as expired.
        /// </summary>
        public bool CheckUpdate(IPlayerData player)
        {
            var states = player.Read<Dictionary<string, TimeQuestState>>(Path);
            if (states == null)
            {
                return false;
            }

            if (states.Count < this.MaxCount)
            {
                return true;
            }
				
            foreach (var pair in states)
            {
                if (pair.Value.Active)
                {
                    continue;
                }
                
                if (player.Now.Subtract(pair.Value.Time).TotalHours > this.ReplaceTime)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// Refills the held quests and returns their definitions by key, leaving out keys missing
        /// from Tasks. Nothing here writes the dictionary back, so what is stored comes from the
        /// quests' own Initialize and Clear calls.
        /// </summary>
        public Dictionary<string, QuestData> Update(IPlayerData player)
        {
            var states = player.Read<Dictionary<string, TimeQuestState>>(Path) ?? new Dictionary<string, TimeQuestState>();
            states = this.Update(player, states);

            var tasks = new Dictionary<string, QuestData>();
            foreach (var state in states)
            {
                DailyQuestData data;
                if (!this.Tasks.TryGetValue(state.Key, out data))
                {
                    continue;
                }
							 
                tasks.Add(state.Key, data);
            }
            
            return tasks;
        }

        public Dictionary<string, QuestData> Currents(IPlayerData player)
        {
            var states = player.Read<Dictionary<string, TimeQuestState>>(Path) ?? new Dictionary<string, TimeQuestState>();

            var tasks = new Dictionary<string, QuestData>();
            foreach (var state in states)
            {
                DailyQuestData data;
                if (!this.Tasks.TryGetValue(state.Key, out data))
                {
                    continue;
                }
							 
                tasks.Add(state.Key, data);
            }
            
            return tasks;
        }

        /// <summary>
        /// Each held quest that is active and whose trigger is met is deactivated and rewarded;
        /// results are combined with the | operator, and with no held quests the method returns
        /// null.
        /// </summary>
        public ITransactionResult Execute(IPlayerData player)
        {
            var tasks = this.Update(player);
            
            TransactionResult result = null;

            foreach (var task in tasks.Values)
            {
                result |= task.Execute(player);
            }

            return result;
        }

        /// <summary>
        /// Returns false if questKey is not held and true otherwise, including when the quest is
        /// kept because its start time is not yet in the past.
        /// </summary>
        public ITransactionResult Replace(IPlayerData player, string questKey)
        {
            var states = player.Read<Dictionary<string, TimeQuestState>>(Path);

            TimeQuestState state;
            if (states.TryGetValue(questKey, out state))
            {
                if (player.Now.Subtract(state.Time).TotalHours > 0.0)
                {
                    states.Remove(questKey);
                    // The dictionary this returns is not kept; the new quests take effect only
                    // through their Initialize calls.
                    this.Update(player, states);
                }
            }
            else
            {
                return (TransactionResult)false;
            }

            return new TransactionResult(true);
        }

        /// <summary>
        /// Each AppendNewQuest call rebuilds candidates against the current holdings; the i bound
        /// ends the loop after MaxCount tries when no candidate is left.
        /// </summary>
        private Dictionary<string, TimeQuestState> Update(IPlayerData player, Dictionary<string, TimeQuestState> states)
        {
            states = this.ClearOldOrDeactivated(player, states);
    
            for (var i = 0; states.Count < MaxCount && i < MaxCount; i++)
            {
                states = this.AppendNewQuest(player, states);
            }
            
            return states;
        }

        /// <summary>
        /// Keeps every active quest and every inactive one younger than ReplaceTime hours; the rest
        /// have their stored state cleared, which needs the key to exist in Tasks. With ReplaceTime
        /// 22, an inactive quest started 23 hours ago is dropped.
        /// </summary>
        private Dictionary<string, TimeQuestState> ClearOldOrDeactivated(IPlayerData player, Dictionary<string, TimeQuestState> states)
        {
            var newStates = new Dictionary<string, TimeQuestState>();
            foreach (var state in states)
            {
                if (state.Value.Active || player.Now.Subtract(state.Value.Time).TotalHours < this.ReplaceTime)
                {
                    newStates.Add(state.Key, state.Value);
                }
                else
                {
                    this.Tasks[state.Key].Clear(player);
                    continue;
                }
            }

            return newStates;
        }

        /// <summary>
        /// Candidates are tasks whose Condition is absent or passes, that share no label with a
        /// held quest and are not held already; ToList fixes the list before AddRandom changes
        /// states.
        /// </summary>
        private Dictionary<string, TimeQuestState> AppendNewQuest(IPlayerData player, Dictionary<string, TimeQuestState> states)
        {
            var possibleTasks = this.Tasks
                .Where(tsk => tsk.Value.Condition == null || tsk.Value.Condition.Check(player));

            var myLabels = new List<string>();
            foreach (var state in states)
            {
                DailyQuestData task;
                if (!this.Tasks.TryGetValue(state.Key, out task))
                {
                    continue;
                }

                myLabels.AddRange(task.Labels);
            }

            possibleTasks = possibleTasks.Where(tsk => !tsk.Value.Labels.Intersect(myLabels).Any());
            possibleTasks = possibleTasks.Where(tsk => !states.ContainsKey(tsk.Key));

            this.AddRandom(player, possibleTasks.ToList(), states);
            
            return states;
        }

        /// <summary>
        /// Removes each pick from the list so no task is drawn twice, until MaxCount quests are
        /// held or candidates run out. Labels were checked only against quests held before this
        /// call, so quests drawn here may share labels.
        /// </summary>
        private void AddRandom(IPlayerData player, List<KeyValuePair<string, DailyQuestData>> tasks, Dictionary<string, TimeQuestState> states)
        {
            while (states.Count < this.MaxCount && tasks.Any())
            {
                var index = player.Random.Range(player, 0, tasks.Count, Random);                                
		            var pair = tasks[index];
		            tasks.RemoveAt(index);
		            states.Add(pair.Key, pair.Value.Initialize(player) as TimeQuestState);
            }
        }
    }
}
