using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Results;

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

        /// <summary>
        /// The store takes the money, so nothing is taken from the player here.
        /// </summary>
        public override ITransactionResult Pay(IPlayerData player, object[] options)
        {
            return (TransactionResult)true;
        }
    }
}
