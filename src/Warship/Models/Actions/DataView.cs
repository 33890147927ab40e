/*
 * Delegate that runs an action on player data and returns its result.
 */
using Common.Models.Results;
using Common.Models.Data;

namespace Warship.Models.Actions
{
    public delegate ITransactionResult ExecuteCallback(IPlayerData player, params object[] args);
}
