/*
 * Factory that builds IPrice instances from registered type keys.
 */
using Common.Models.Price;

namespace Common.Models.Factory
{
    public class PriceFactory : Factory<IPrice>
    {
    }
}
