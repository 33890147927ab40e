/*
 * Price that is always affordable and charges nothing.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
    public class DefaultPrice : Price
    {
        public DefaultPrice()
        {
        }

        /// <summary>
        /// Requires a type key in data, read by the base constructor.
        /// </summary>
        public DefaultPrice(IDictionary<string, object> data) : base(data)
        {
        }

        public override bool Check(IPlayerData player, object[] options)
        {
            // Ignores the player and the options.
            return true;
        }

        /// <summary>
        /// Succeeds and changes nothing.
        /// </summary>
        public override ITransactionResult Pay(IPlayerData player, object[] options)
        {
            //do nothing
            return new TransactionResult(true, new Dictionary<string, object>());
        }
    }
}
