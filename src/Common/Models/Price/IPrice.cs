/*
 * A price can be checked against a player and paid, each call taking optional extra options.
 */
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
    public interface IPrice
    {
        bool Check(IPlayerData player, params object[] options);
        ITransactionResult Pay(IPlayerData player, params object[] options);
    }
}
