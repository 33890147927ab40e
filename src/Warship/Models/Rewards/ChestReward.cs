/*
 * Adds Value to the chest count at chests/{Kind} inside a transaction; ChestPrice spends from the
 * same count.
 */
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Reward;

namespace Warship.Models.Rewards
{
    public class ChestReward : ResourceReward
    {
        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            string path = string.Format("chests/{0}", Kind);
            return player.Transaction<int>(path, chest => { chest += Value; return chest; });
        }
    }
}
