/*
 * A condition checks a player and answers true or false.
 */
using Common.Models.Data;

namespace Common.Models.Condition
{
    public interface ICondition
    {
        bool Check(IPlayerData player);
    }
}
