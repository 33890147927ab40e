/*
 * Wraps a reward with a roulette weight; Can is false without an inner Reward so the roulette
 * skips it, and Award passes to the inner reward without options.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
    public class WeightReward : Reward
    {
        public WeightReward()
        {
        }

        public int Weight { get; set; }
        public Reward Reward { get; set; }

        public override bool Can(IPlayerData player)
        {
            if (Reward == null)
                return false;

            return Reward.Can(player);
        }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            return Reward.Award(player);
        }
        
        public ITransactionResult Award(IPlayerData player, int weight)
        {
            return Reward.Award(player);
        }
    }
}
