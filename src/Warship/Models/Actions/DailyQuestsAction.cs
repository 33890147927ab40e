/*
 * Wires three daily-quest actions, update, replace and execute, to the handbook's daily data and
 * to its per-quest tasks. Each action has a private handler over a raw argument array, used when
 * the action is dispatched by name. A typed public overload runs the same implementation and, only
 * on success, passes the action name and arguments to RemoteCall.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Quests;

namespace Warship.Models.Actions
{
	public class DailyQuestsAction: ActionNode
	{
		public DailyQuestsAction() : base(false)
		{
            AddAction("replace", Replace);
            AddAction("execute", Execute);
            AddAction("update", Update);
		}

	    private ITransactionResult Update(IPlayerData player, object[] args)
	    {
	        Dictionary<string, QuestData> quests;
            // The dispatched form discards the quest set; only the typed overload hands it back.
            return UpdateImpl(player, out quests);
	    }

	    public ITransactionResult Update(IPlayerData player, out Dictionary<string, QuestData> quests)
        {
            var result = UpdateImpl(player, out quests);
            if (result.Success)
                RemoteCall("update");
            return result;
        }

        private ITransactionResult UpdateImpl(IPlayerData player, out Dictionary<string, QuestData> quests)
        {
            var daily = player.Handbook.Read<DailyData>("daily");
            // Filled before the check, so the caller still gets the current quests when no update
            // is due and failure is returned.
            quests = daily.Currents(player);
            if (!daily.CheckUpdate(player))
                return (TransactionResult)false;
            quests = daily.Update(player);
            return (TransactionResult)true;
        }

        private ITransactionResult Replace(IPlayerData player, object[] args)
	    {
	        // args must hold the quest key as a string at index 0; an empty array throws.
	        var questKey = (string)args[0];
            return ReplaceImpl(player, questKey);
	    }

        public ITransactionResult Replace(IPlayerData player, string questKey)
        {
            var result = ReplaceImpl(player, questKey);
            if (result.Success)
                RemoteCall("replace", questKey);
            return result;
        }

        private ITransactionResult ReplaceImpl(IPlayerData player, string questKey)
        {
            var daily = player.Handbook.Read<DailyData>("daily");
            return daily.Replace(player, questKey);
        }

	    private ITransactionResult Execute(IPlayerData player, object[] args)
	    {
	        var questKey = (string)args[0];
	        return ExecuteImpl(player, questKey);
	    }
	    public ITransactionResult Execute(IPlayerData player, string questKey)
	    {
	        var result = ExecuteImpl(player, questKey);
	        if (result.Success)
	            RemoteCall("execute", questKey);
	        return result;
	    }

	    private ITransactionResult ExecuteImpl(IPlayerData player, string questKey)
        {
            // Task data lives under daily/tasks, so key q1 reads daily/tasks/q1.
            var quest = player.Handbook.Read<DailyQuestData>($"daily/tasks/{questKey}");
            return quest.Execute(player);
        }
	}
}
