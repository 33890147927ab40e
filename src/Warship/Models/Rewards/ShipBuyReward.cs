/*
 * Gives the player a ship model as a fresh copy of the handbook's user ship template, stored at
 * ships/{Model}.
 */
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;

using Warship.Models.State.ShipState;

namespace Warship.Models.Rewards
{
    public class ShipBuyReward : Reward
    {
        public int Model { get; set; }

        /// <summary>
        /// Only ships with negative Battles, the bought ones, are refused; missing and rented ships
        /// qualify.
        /// </summary>
        public override bool Can(IPlayerData player)
        {
            StateShip state = player.Read<StateShip>("ships/" + Model);
            return state == null || state.Battles >= 0;
        }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            var defaultShip = player.Handbook.Read<StateShip>("templates/user_ship_template");
            ITransactionResult result = player.Transaction<StateShip>("ships/" + Model, state =>
            {
                // A rental, even one with battles left, is replaced by the template; an owned ship
                // gets null, which the message below reports as already purchased.
                if (state == null || state.Battles >= 0)
                {
                    return defaultShip;
                }

                return null;
            });

            return new TransactionResult(result.Success, result.Result, result.Success ? "Ship purchased" : "Ship already purchased");
        }
    }
}
