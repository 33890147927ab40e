/*
 * Grants all eligible plain rewards and then one weighted reward picked at random. Award first
 * splits the eligible entries of Rewards: WeightReward entries become candidates, and every other
 * entry is awarded at once and merged into the result. A draw from player.Random over the total
 * weight then selects one candidate, and the chosen index goes into Info under reward.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
    public class RouletteReward : Reward
    {
        public RouletteReward()
        {
        }

        public string Random { get; set; }
        public List<Reward> Rewards { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            var variants = new List<WeightReward>();
            TransactionResult ret = SelectWeightRewards(player, variants, options);

            int totalWeight = TotalWeight(variants);
            // With no candidates or only zero weights the Random source is not called.
            int range = totalWeight > 0 ? player.Random.Range(player, 0, totalWeight, Random) : 0;
            
            var info = new Dictionary<string, object>();
            int value = 0;
            // The first variant whose running total exceeds the draw is picked. With weights 3 and
            // 5, a draw of 2 picks index 0 and a draw of 4 picks index 1. A variant whose weight
            // is 0 is never picked.
            for (int i = 0; i < variants.Count; i++)
            {
                var reward = variants[i];
                value += reward.Weight;
                if (value > range)
                {
                    var result = reward.Reward.Award(player, options);
                    // If the picked candidate fails, the loop moves on and tries the next one,
                    // since every later running total also exceeds the draw; with weights 3 and 5
                    // and a draw of 2, a failure at index 0 leads to index 1.
                    if (result.Success)
                    {
                        ret += (TransactionResult)result;
                        // The index counts positions in the filtered candidate list, not in
                        // Rewards.
                        info.Add("reward", i);
                        break;
                    }
                }
            }

            // ret is null when nothing was awarded, so no result is passed on then.
            return new TransactionResult(true, ret?.Result, "Roulette completed", info);
        }

        /// <summary>
        /// Builds the same candidate list in the same order as Award, without awarding anything, as
        /// long as Can answers the same.
        /// </summary>
        public List<WeightReward> GetVariants(IPlayerData player)
        {
            var variants = new List<WeightReward>();
            foreach (var reward in Rewards)
            {
                if (!reward.Can(player))
                    continue;
                
                if(!(reward is WeightReward))
                    continue;

                var variant = reward as WeightReward;
                variants.Add(variant);
            }

            return variants;
        }
        
        private TransactionResult SelectWeightRewards(IPlayerData player, List<WeightReward> variants, params object[] options)
        {
            TransactionResult ret = null;
            
            foreach (var reward in Rewards)
            {
                if (!reward.Can(player))
                    continue;
                
                if(reward is WeightReward)
                {
                    var variant = reward as WeightReward;
                    variants.Add(variant);
                }
                else
                {
                    ret += (TransactionResult)reward.Award(player, options);
                }
            }

            return ret;
        }
        
        private int TotalWeight(List<WeightReward> rewards)
        {
            int total = 0;
            foreach (var reward in rewards)
            {
                total += reward.Weight;
            }
            return total;
        }
    }
}
