/*
 * Prices a purchase in chests of one Kind. Check compares the stored chest count with Value. Pay
 * takes Value away inside a transaction and, only on success, adds one to the statistics/chests
 * entry for that kind. The dictionary constructor fills Kind and Value after the base constructor
 * has run.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Results;
using Warship.Models.Data.Awards;

namespace Warship.Models.Prices
{
    public class ChestPrice : Price
    {
        public ChestPrice()
        {
            
        }

        public ChestPrice(IDictionary<string, object> data) : base(data)
        {
            // data must hold kind as a string and a value that converts to int.
            Kind = (string) data["kind"];
            Value = System.Convert.ToInt32(data["value"]);
        }

        public string Kind { get; set; }
        public int Value { get; set; }

        public override bool Check(IPlayerData player, object[] options)
        {
            int? chestCount = player.Read<int?>(string.Format("chests/{0}", Kind));
            return chestCount.HasValue && chestCount >= Value;
        }

        public override ITransactionResult Pay(IPlayerData player, object[] options)
        {
            var result = (TransactionResult) player.Transaction<int?>(
                string.Format("chests/{0}", Kind),
                purse => {
                    // Returning null signals too few chests; a null purse also ends up null,
                    // because null minus Value stays null.
                    if (purse < Value)
                    {
                        return null;
                    }

                    purse -= Value;
                    return purse;
                });

            // Statistics count only successful payments, and their result is merged into the one
            // returned.
            if (result.Success)
            {
                return result + UpdateStatistics(player, Kind);
            }

            // Any failed transaction is reported as not enough money.
            return new TransactionResult(false, "Not enough money");
        }

        /// <summary>
        /// Creates the dictionary or the kind's entry on first use, so the first chest spent of a
        /// kind records 1.
        /// </summary>
        private static ITransactionResult UpdateStatistics(IPlayerData player, string chestKind)
        {
            return player.Transaction<Dictionary<string, int>>(
                "statistics/chests",
                chests => {
                    if (chests == null)
                    {
                        chests = new Dictionary<string, int>();
                    }

                    if (!chests.ContainsKey(chestKind))
                    {
                        chests.Add(chestKind, 0);
                    }

                    chests[chestKind]++;

                    return chests;
                });
        }
    }
}
