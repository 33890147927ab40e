/*
 * Reward that adds Value to the purse at money/{Kind} inside a transaction.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
    public class MoneyReward : ResourceReward
    {
        public MoneyReward()
        {
        }

        /// <summary>
        /// Needs type, kind and value keys in data; a missing key throws KeyNotFoundException.
        /// </summary>
        public MoneyReward(IDictionary<string, object> data) : base(data)
        {
            Kind = (string) data["kind"];
            Value = System.Convert.ToInt32(data["value"]);
        }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            // A missing purse counts as zero.
            return player.Transaction($"money/{Kind}", (int? purse) => (purse ?? 0) + Value);
        }
    }
}
