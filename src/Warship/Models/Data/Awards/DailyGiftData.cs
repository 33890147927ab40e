/*
 * Grants a daily gift: Take spends one unit of RequirementCounter, picks the reward for the
 * current day count, advances DaysCounter and awards that reward, a second time for commercial
 * players unless it is a ShipBuyReward.
 */
namespace Warship.Models.Data.Awards
{
    using System.Collections.Generic;

    using Common.Models.Data;
    using Common.Models.Counter;
    using Common.Models.Results;
    using Common.Models.Reward;
    using Warship.Models.Data.Awards;
    using Warship.Models.Rewards;

    public class DailyGiftData
    {
        public MaxCounter DaysCounter;
        public ResetCounter RequirementCounter;
        public List<Common.Models.Reward.Reward> Rewards;
        public ITransactionResult Take(IPlayerData player, bool commercial)
        {
            // If the counter cannot be lowered, its failed result is returned and neither the day
            // count nor any reward is touched.
            var changeResult = (TransactionResult)RequirementCounter.Change(player, -1);
            if (!changeResult.Success)
            {
                return changeResult;
            }

            var days = this.DaysCounter.GetValue(player);
            var rewardIndex = 0;
            // Keeps the highest non-null index from 1 up to days, else 0; with days 2 and rewards
            // A, null, C, D it picks C.
            for (var i = 0; i < this.Rewards.Count; i++)
            {
                var reward = this.Rewards[i];
                if (reward == null || i > days || i <= rewardIndex)
                {
                    continue;
                }

                rewardIndex = i;
            }

            // The day count used above was read before this increment.
            DaysCounter.Change(player, 1);

            var baseReward = this.Rewards[rewardIndex];
            var result = changeResult | baseReward.Award(player);
            if (commercial && !(baseReward is ShipBuyReward))
            {
                result |= baseReward.Award(player);
            }

            return result;
        }
    }
}
