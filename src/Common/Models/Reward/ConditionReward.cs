/*
 * Reward guarded by a condition: the inner Reward is granted only when Condition is null or
 * passes.
 */
using Common.Models.Condition;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
    public class ConditionReward : Reward
    {
        public ConditionReward()
        {
        }

        public Condition.Condition Condition { get; set; }
        public Reward Reward { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            if (Condition != null && !Condition.Check(player))
                return new TransactionResult(false, "Condition not met");

            // Options are not passed on to the inner reward.
            return Reward.Award(player);
        }
    }
}
