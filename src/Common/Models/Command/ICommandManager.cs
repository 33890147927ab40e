/*
 * Registers command types under string names, then executes one by name for a player with
 * arguments. Registered types must implement the ICommand in Common.Models.Command.
 */
using Common.Models.Data;
using Common.Models.Results;


namespace Common.Models.Command
{
    public interface ICommandManager
    {
        void Register<TCommand>(string commandName) where TCommand : ICommand;
        ITransactionResult Execute(IPlayerData player, string commandName, params object[] args);
    }
}
