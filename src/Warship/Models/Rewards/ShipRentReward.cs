/*
 * Rents a ship model for Battles battles, either as the user ship template stored at ships/{Model}
 * or by adding to an existing rental.
 */
using Common.Models.Data;
using Common.Models.Reward;
using Common.Models.Results;
using Warship.Models.State.ShipState;

namespace Warship.Models.Rewards
{
    public class ShipRentReward : Reward
    {
        public int Battles { get; set; }
        public int Model { get; set; }

        public override ITransactionResult Award(IPlayerData player, object[] options)
        {
            StateShip defaultShip = player.Handbook.Read<StateShip>("templates/user_ship_template");
            // A new rental gets the template with the rented Battles.
            // Owned ships refuse the rental.
            var result = player.Transaction<StateShip>("ships/" + Model, state =>
            {
                if (state == null)
                {
                    // The template read above is given the rented count before it is returned as
                    // the new state.
                    defaultShip.Battles = Battles;
                    return defaultShip;
                }
                else if (state.Battles != -1)
                {
                    // Rentals stack: 2 battles left plus a rental of 5 gives 7, and an expired
                    // rental at 0 restarts at 5.
                    state.Battles += Battles;
                    return state;
                }

                return null;
            });

            return new TransactionResult(result.Success, result.Result, result.Success ? "Ship leased" : "You already got it ship");
        }
    }
}
