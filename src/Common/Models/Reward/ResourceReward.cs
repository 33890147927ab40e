/*
 * Abstract base for rewards of a fixed Value of a resource Kind; subclasses must supply Award.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
    public abstract class ResourceReward : Reward
    {
        protected ResourceReward()
        {
        }

        protected ResourceReward(IDictionary<string, object> data) : base(data)
        {
            Kind = (string) data["kind"];
            // Convert.ToInt32 accepts boxed numbers or numeric strings; other values throw.
            Value = System.Convert.ToInt32(data["value"]);
        }

        public string Kind { get; set; }
        public int Value { get; set; }

        public abstract override ITransactionResult Award(IPlayerData player, object[] options);
    }
}
