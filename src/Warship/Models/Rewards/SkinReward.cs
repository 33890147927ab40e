/*
 * Unlocks Effect in the list stored at ships/{Ship}/{Kind}, inside a transaction.
 */
using System;
using System.Collections.Generic;

using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Models.State.ShipState;

namespace Warship.Models.Rewards
{
    public class SkinReward : Reward
    {
        public int Ship { get; set; }
        public string Kind { get; set; }
        public int Effect { get; set; }

        /// <summary>
        /// Only ships the player has whose rental is not over qualify; bought ships, at -1,
        /// qualify.
        /// </summary>
        public override bool Can(IPlayerData player)
        {
            StateShip state = player.Read<StateShip>("ships/" + Ship);
            return state != null && state.Battles != 0;
        }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            int ship = Ship;
            return player.Transaction<List<int>>(string.Format("ships/{0}/{1}", ship, Kind), skins =>
            {
                // A missing list is created holding only Effect.
                if (skins == null)
                {
                    return new List<int> { this.Effect };
                }

                // A duplicate returns null rather than adding Effect twice.
                if (skins.Contains(this.Effect))
                {
                    return null;
                }

                skins.Add(this.Effect);
                return skins;
            });
        }
    }
}
