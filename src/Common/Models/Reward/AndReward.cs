using System.Collections.Generic;
using System.Linq;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
    /// <summary>
    /// Reward that grants every sub-reward.
    /// </summary>
    public class AndReward : Reward
    {
        public AndReward()
        {
            
        }

        public List<Reward> Rewards { get; set; }

        public override bool Can(IPlayerData player)
        {
            return Rewards.All(reward => reward.Can(player));
        }
        
        /// <summary>
        /// Each sub-reward is granted even after another fails, and the returned result reports
        /// success whatever the parts did (a battle reward with no kills fails its part). An empty
        /// list grants nothing.
        /// </summary>
        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            TransactionResult value = null;
            
            foreach (var reward in Rewards)
            {
                value += (TransactionResult)reward.Award(player, options);
            }
            
            return new TransactionResult(true, value?.Result ?? new Dictionary<string, object>(), "Award completed");
        }
    }
}
