using Common.Models.Data;
using Common.Models.Price;

namespace Warship.Models.Prices
{
    /// <summary>
    /// Real-money price. Check always passes; the product fields identify what is sold.
    /// </summary>
    public class RealPrice : Price
    {
        public string Product { get; set; }
        public ProductType ProductType { get; set; }

        public override bool Check(IPlayerData player, object[] options)
        {
            return true;
        }
    }
}
