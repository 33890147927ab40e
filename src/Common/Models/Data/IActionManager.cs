/*
 * Exposes a root action node and executes a named event at a given path for a player, with extra
 * arguments.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Data
{
    public interface IActionManager
    {
        IActionNode Root { get; /*접근자 */ }

        ITransactionResult Execute(IPlayerData player, 
            string path, string eventName, params object[] args);
    }
}
