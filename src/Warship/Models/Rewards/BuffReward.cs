/*
 * Adds Value to the buff count at buffs/{Kind} inside a transaction, starting from 0 when no count
 * is stored.
 */
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Reward;

namespace Warship.Models.Rewards
{
    public class BuffReward : ResourceReward
    {
        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            return player.Transaction<int?>(
                string.Format("buffs/{0}", Kind),
                purse => {
                    purse = (purse ?? 0) + Value;
                    return purse;
                });
        }
    }
}
