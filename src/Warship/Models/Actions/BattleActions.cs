/*
 * Applies the battle results stored at battleResults, awarding each through BattleAwards and then
 * clearing the list; the public ApplyResult also raises an apply_result event on success.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Awards;
using Warship.Runtime.IO;

namespace Warship.Models.Actions
{
    public class BattleActions : ActionNode
    {
        public BattleActions() : base(false)
        {
            AddAction("apply_result", ApplyResult);
        }

        private ITransactionResult ApplyResult(IPlayerData player, params object[] args)
        {
            return Apply(player);
        }

        public ITransactionResult ApplyResult(IPlayerData player, bool commercialViewed)
        {
            var result = Apply(player);
            if (result.Success)
            {
                // commercialViewed only travels in the event; Apply does not read it.
                RemoteCall("apply_result", commercialViewed);
            }
            return result;
        }

        public static ITransactionResult Apply(IPlayerData player)
        {
            List<BattleStoreResult> results = player.Read<List<BattleStoreResult>>("battleResults");
            if (results == null || 0 == results.Count)
                return new TransactionResult(false, "No results");

            // Sorting needs BattleStoreResult to be comparable; List.Sort throws
            // InvalidOperationException otherwise.
            results.Sort();

            TransactionResult result = new TransactionResult(true, "Apply result after battle");
            for (var i = 0; i < results.Count; i++)
            {
                var battleResult = results[i];
                // With + the total succeeds only if every result applied, and its Message becomes
                // empty after the first merge.
                result += (TransactionResult)BattleAwards.Apply(player, battleResult);
            }

            // The list is cleared whatever the individual outcomes were.
            player.Update("battleResults", new List<BattleResult>());


            return result;
        }
    }
}
