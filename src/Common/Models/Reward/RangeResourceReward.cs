/*
 * Reward that draws an amount between Min and Max from player.Random and adds it to the purse at
 * {resource}/{Kind}, where subclasses supply the resource through GetResource.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
    public abstract class RangeResourceReward : Reward
    {
        protected RangeResourceReward()
        {
        }

        /// <summary>
        /// Random is not read from data; only type, kind, min and max are.
        /// </summary>
        protected RangeResourceReward(IDictionary<string, object> data) : base(data)
        {
            Kind = (string) data["kind"];
            Min = System.Convert.ToInt32(data["min"]);
            Max = System.Convert.ToInt32(data["max"]);
        }

        public string Kind { get; set; }
        public string Random { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }

        protected abstract string GetResource();

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            var range = player.Random.Range(player, Min, Max, Random);
            return player.Transaction($"{GetResource()}/{Kind}", (int? purse) => (purse ?? 0) + range);
        }
    }
}
