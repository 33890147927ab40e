/*
 * A reward is awarded to a player with options and returns a transaction result.
 */
using Common.Models.Results;
using Common.Models.Data;

namespace Common.Models.Reward
{
    public interface IReward
    {
        ITransactionResult Award(IPlayerData player, params object[] options);
    }
}
