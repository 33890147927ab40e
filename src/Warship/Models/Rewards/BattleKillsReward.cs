/*
 * Awards the nested Reward once for each kill in the BattleStatistics passed as options[0], and
 * passes the same options along each time.
 */
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Runtime.IO;

namespace Warship.Models.Rewards
{
    public class BattleKillsReward : Reward
    {
        public Reward Reward { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            BattleStatistics statistics = options[0] as BattleStatistics;

            if (statistics == null)
            {
                return new TransactionResult(false, "No data");
            }

            TransactionResult result = null;

            for (int i = 0; i < statistics.Kills; i++)
            {
                result += Reward.Award(player, options);
            }

            // Zero kills leave result null, and a failed result is returned.
            if (result == null)
            {
                return (TransactionResult) false;
            }

            result.Message = "Award completed";
            return result;
        }
    }
}
