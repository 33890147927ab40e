/*
 * Reads a player's integer counter and changes it by an increment, returning the transaction
 * outcome.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Counter
{
    public interface ICounter
    {
        int GetValue(IPlayerData player);
        ITransactionResult Change(IPlayerData player, int increment);
    }
}
