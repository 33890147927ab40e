/*
 * Extends the player's premium time by Value seconds inside a transaction.
 */
using System;
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Models.State.Resources;

namespace Warship.Models.Rewards
{
    public class PremiumReward : Reward
    {
        public int Value { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            return player.Transaction<Premium>("premium", premium =>
            {
                var start = player.Now;
                // Time is added to the current end while premium is still running, otherwise to
                // now; a premium ending in one hour plus Value 3600 ends in two hours.
                start = start < premium.EndTime ? premium.EndTime : start;
                premium.EndTime = start + TimeSpan.FromSeconds(Value);

                return premium;
            });
        }
    }
}
