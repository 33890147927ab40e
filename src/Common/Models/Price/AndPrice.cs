/*
 * Price made of several sub-prices that must all be affordable and are all charged, with their
 * transaction results merged into one.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
    public class AndPrice : Price
    {
        public AndPrice()
        {
            
        }

        public List<Price> Prices { get; set; }

        public override bool Check(IPlayerData player, object[] options)
        {
            // Options are not passed down; each sub-price is checked with none. A null Prices list
            // throws ArgumentNullException.
            return Prices.All(price => price.Check(player));
        }

        /// <summary>
        /// Every sub-price is checked before any is paid, then sub-prices are paid in order.
        /// An empty Prices list charges nothing.
        /// </summary>
        public override ITransactionResult Pay(IPlayerData player, object[] options)
        {
            TransactionResult result = null;

            if (!Check(player, options))
                return new TransactionResult(false, default, "Transaction failed");

            foreach (var price in Prices)
            {
                // A failure returns at once; sub-prices already paid in this loop are not undone
                // here.
                var reward = price.Pay(player);
                
                // Merging with + lets a later sub-price's result key overwrite an earlier one.
                if(reward.Success)
                    result += (TransactionResult)reward;
                else
                    return new TransactionResult(false, reward.Result, "Transaction failed");
             
            }
            
            return new TransactionResult(true, result?.Result ?? new Dictionary<string, object>(), "Pay completed");
        }
    }
}
