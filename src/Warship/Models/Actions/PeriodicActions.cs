/*
 * Gives an action node a "take" action that reads the CommercialRewardData stored at awards/ plus
 * this node's Name and lets it grant the reward. Subclasses such as CommercialActions therefore
 * share one path scheme keyed by their name.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Awards;

namespace Warship.Models.Actions
{
    public class PeriodicActions : ActionNode
    {
        public PeriodicActions() : base(false)
        {
            AddAction("take", TakeReward);
        }

        private ITransactionResult TakeReward(IPlayerData player, object[] args)
        {
            return TakeRewardHandler(player);
        }
        
        public ITransactionResult TakeReward(IPlayerData player)
        {
            var result = TakeRewardHandler(player);
            if (result.Success)
                RemoteCall("take");
            return result;
        }

        private ITransactionResult TakeRewardHandler(IPlayerData player)
        {
            var reward = player.Handbook.Read<CommercialRewardData>("awards/" + Name);
            return reward.Take(player);
        }
    }
}
