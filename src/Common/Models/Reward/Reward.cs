/*
 * Base reward: Can allows it for everyone and Award fails, so subclasses override Award to grant
 * something.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;

namespace Common.Models.Reward
{
    public class Reward : IReward
    {
        public Reward()
        {
        }

        public Reward(IDictionary<string, object> data)
        {
            Type = (string) data["type"];
        }

        public string Type { get; set; }

        public virtual bool Can(IPlayerData player)
        {
            return true;
        }

        public virtual ITransactionResult Award(IPlayerData player, params object[] options)
        {
            // The implicit bool conversion gives Message Failed and a null Result.
            return (TransactionResult)false;
        }
    }
}
