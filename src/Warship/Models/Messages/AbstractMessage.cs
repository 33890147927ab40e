/*
 * Two contracts: messages applied to player data that yield a transaction result, and items that
 * produce a reward for a player.
 */
using Common.Models.Results;
using Common.Models.Data;

namespace Warship.Models.Messages
{
    public interface IMessage
    {
        ITransactionResult Apply(IPlayerData player, params object[] options);
    }

    public interface IRewardable
    {
        global::Common.Models.Reward.Reward Reward(IPlayerData player, params object[] options);
    }

}
