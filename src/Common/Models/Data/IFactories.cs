/*
 * Builds conditions, prices, rewards and counters from untyped data, and deserializes such data
 * into any type T.
 */
using Common.Models.Condition;
using Common.Models.Counter;
using Common.Models.Price;
using Common.Models.Reward;

namespace Common.Models.Data
{
    public interface IFactories
    {
        ICondition BuildCondition(object data);
        IPrice BuildPrice(object data);
        IReward BuildReward(object data);
        ICounter BuildCounter(object data);
        T Deserialize<T>(object data);
    }
}
