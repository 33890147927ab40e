/*
 * Turns battle damage into silver and experience. options must hold BattleStatistics first and
 * MultiplierAward second. Each amount is damage times this reward's rate times the matching
 * multiplier, rounded up, and is paid through a MoneyReward or an ExperienceReward.
 */
using System;

using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Models.Data.Awards;
using Warship.Runtime.IO;

namespace Warship.Models.Rewards
{
    public class BattleDamageReward : Reward
    {
        public double Experience { get; set; }
        public double Silver { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            TransactionResult result = null;
            // options is indexed directly, so it needs at least two entries.
            BattleStatistics statistics = options[0] as BattleStatistics;
            MultiplierAward multiplicator = options[1] as MultiplierAward;

            if (statistics == null || multiplicator == null)
            {
                return new TransactionResult(false, "No data");
            }

            // result starts as null, and the first += combines it with the silver result.
            result += ApplySilver(player, multiplicator.Silver, statistics.Damage);
            result += ApplyExperience(player, multiplicator.Experience, statistics.Damage);

            return result;
        }

        private TransactionResult ApplySilver(IPlayerData player, double baseMult, int damage)
        {
            // Damage 120 with Silver 0.5 and multiplier 1.5 gives 90 silver; damage 10 with 0.25
            // and 1 gives 2.5, rounded up to 3.
            var reward = new MoneyReward()
            {
                Kind = "silver",
                Value = (int) Math.Ceiling(damage*Silver*baseMult)
            };

            return (TransactionResult) reward.Award(player);
        }

        private TransactionResult ApplyExperience(IPlayerData player, double baseMult, int damage)
        {
            var reward = new ExperienceReward()
            {
                Value = (int) Math.Ceiling(damage * Experience * baseMult)
            };

            return (TransactionResult) reward.Award(player);
        }
    }
}
