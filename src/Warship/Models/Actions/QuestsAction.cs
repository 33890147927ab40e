/*
 * Runs a quest by name: the execute action reads QuestData from quests/{name} in the handbook and
 * calls its Execute. After a success, the typed overload also passes the name to RemoteCall.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Quests;

namespace Warship.Models.Actions
{
    public class QuestsAction : ActionNode
    {
        public QuestsAction() : base(false)
        {
            AddAction("execute", Execute);
        }

        private ITransactionResult Execute(IPlayerData player, object[] args)
        {
            var questName = (string)args[0];
            return ExecuteImpl(player, questName);
        }
        public ITransactionResult Execute(IPlayerData player, string questName)
        {
            var result = ExecuteImpl(player, questName);
            if (result.Success)
                RemoteCall("execute", questName);
            return result;
        }

        private ITransactionResult ExecuteImpl(IPlayerData player, string questName)
        {
            // A quest named first_win is read from quests/first_win.
            var quest = player.Handbook.Read<QuestData>("quests/" + questName);
            return quest.Execute(player);
        }
    }
}
