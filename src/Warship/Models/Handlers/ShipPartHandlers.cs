/*
 * Handles the variants of a ship mount stored at ships/{shipId}/{partName}. BuyPremiumPart pays
 * the handbook price for a variant and adds it to the mount's Available list. InstallPart makes a
 * variant the installed one, but only if it is already in Available, so a purchase has to come
 * first. Both start by reading the MountState from player data.
 */
using System.Linq;

using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Ship;
using Warship.Models.State.ShipState;

namespace Warship.Models.Handlers
{
    class ShipPartHandlers
    {
        public static ITransactionResult InstallPart(IPlayerData player, int shipId, string partName, string activatingPartName)
        {
            string path = string.Format("ships/{0}/{1}",
                shipId, partName);

            MountState mountState = player.Read<MountState>(path);
            if (mountState == null)
            {
                // A mount missing from the player's ship stops the install before anything is
                // written.
                return new TransactionResult(false, "No part state " + partName + " on ship " + shipId);
            }

            if (!mountState.Available.Contains(activatingPartName))
            {
                return new TransactionResult(false, "Not purchased");
            }

            // Only the installed field is written, so the Available list stays as it was.
            return player.Update(path + "/installed", activatingPartName);
        }

        public static ITransactionResult BuyPremiumPart(IPlayerData player, int shipId, string partName, string premiumPartName)
        {
            string path = string.Format("ships/{0}/{1}",
                shipId, partName);
            MountState mountState = player.Read<MountState>(path);

            if (mountState.Available.Contains(premiumPartName))
            {
                return new TransactionResult(false, "Already purchased");
            }

            // The price path is the state path plus the variant name and /price, e.g.
            // ships/5/hull/gold/price for ship 5.
            Common.Models.Price.Price price = player.Handbook.Read<Common.Models.Price.Price>(
                string.Format("ships/{0}/{1}/{2}/price", shipId, partName, premiumPartName));
            TransactionResult buyPartResult = (TransactionResult) price.Pay(player);
            // A failed payment returns before the mount state changes.
            if (!buyPartResult.Success)
            {
                return new TransactionResult(false, "No money");
            }

            // Buy changes the mount in memory; the whole Available list is then written back,
            // after the payment.
            mountState.Buy(premiumPartName);

            TransactionResult result = (TransactionResult) player.Update(path + "/available", mountState.Available);

            return buyPartResult + result;
        }
    }
}
