/*
 * A command runs against one player with loose arguments and returns a transaction result.
 */
using Common.Models.Results;

namespace Common.Models.Command
{
    public interface ICommand
    {
        ITransactionResult Execute(Data.IPlayerData player, params object[] args);
    }
}
