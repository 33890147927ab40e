/*
 * Factory that builds ICondition instances from registered type keys.
 */
using Common.Models.Condition;

namespace Common.Models.Factory
{
    public class ConditionFactory : Factory<ICondition>
    {
    }
}
