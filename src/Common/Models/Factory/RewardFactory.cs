/*
 * Factory that builds IReward instances from registered type keys.
 */
using Common.Models.Reward;

namespace Common.Models.Factory
{
    public class RewardFactory : Factory<IReward>
    {
    }
}
