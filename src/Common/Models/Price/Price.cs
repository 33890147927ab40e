/*
 * Abstract base for prices: Check says whether the player can pay, Pay charges and returns a
 * transaction result, and Type names the kind.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
    public abstract class Price : IPrice
    {
        protected Price()
        {
        }

        protected Price(IDictionary<string, object> data)
        {
            // Throws KeyNotFoundException when data has no type key.
            Type = (string) data["type"];
        }

        public abstract bool Check(IPlayerData player, params object[] options);
        public abstract ITransactionResult Pay(IPlayerData player, params object[] options);

        public string Type { get; set; }
    }
}
