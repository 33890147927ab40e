/*
 * Price charged from the player's purse at money/{Kind}: Check needs a stored amount of at least
 * Value, and Pay subtracts Value inside a transaction.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Price
{
    public class MoneyPrice : Price
    {
        public MoneyPrice()
        {
        }

        public MoneyPrice(IDictionary<string, object> data) : base(data)
        {
            Kind = (string) data["kind"];
            Value = System.Convert.ToInt32(data["value"]);
        }

        public string Kind { get; set; }
        public int Value { get; set; }

        public override bool Check(IPlayerData player, object[] options)
        {
            int? purse = player.Read<int?>($"money/{Kind}");
            return purse != null && !(purse < Value);
        }

        public override ITransactionResult Pay(IPlayerData player, object[] options)
        {
            ITransactionResult value = player.Transaction($"money/{Kind}", (int? purse) =>
            {
                // A missing purse makes purse < Value false but purse - Value null, so the change
                // is still rejected.
                if (purse < Value)
                    return null;

                return purse - Value;
            });

            // A failure is replaced with a Not enough money result that carries no Result
            // dictionary.
            return !value.Success
                ? new TransactionResult(false, "Not enough money")
                : value;
        }
    }
}
