/*
 * Opens chests described in the handbook at chests/{name}; ChestsKinds holds four string
 * constants.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Chest;

namespace Warship.Models.Actions {
    public class ChestsKinds {
        public const string Vip = "vip";
        public const string Gold = "gold";
        public const string Silver = "silver";
        public const string Bronze = "bronze";
    }

    public class ChestsActions : ActionNode {
        public ChestsActions() : base(false) {
            // Binds the private params overload, the only one matching ExecuteCallback, so opening
            // through CallAction raises no open event.
            AddAction("open", OpenChest);
        }

        public ITransactionResult OpenChest(IPlayerData player, string chestName) {
            var result = OpenChestImpl(player, chestName);
            if (result.Success) { 
                // Raised only after a successful local open.
                RemoteCall("open", chestName);
            }
            return result;
        }

        private ITransactionResult OpenChest(IPlayerData player, params object[] args) {
            var chestName = (string)args[0];
            return OpenChestImpl(player, chestName);
        }

        public static ITransactionResult OpenChestImpl(IPlayerData player, string chestName) {
            ChestData chest = player.Handbook.Read<ChestData>($"chests/{chestName}");
            // A missing handbook entry gives a failed result instead of an exception.
            if (chest == null)
                return new TransactionResult(false, $"Not available such chest {chestName}");
            return chest.Open(player);
        }
    }
}
