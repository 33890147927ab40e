/*
 * Factory that builds ICounter instances from registered type keys.
 */
using Common.Models.Counter;

namespace Common.Models.Factory
{
    public class CounterFactory : Factory<ICounter>
    {
    }
}
