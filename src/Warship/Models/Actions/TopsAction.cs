/*
 * Exposes init and enter actions for a named top. Init consults the handbook's TopData and enter
 * delegates to the player's Tops object. After a success, the typed overloads call RemoteCall with
 * the name.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Tops;

namespace Warship.Models.Actions
{
    public class TopsAction : ActionNode
    {
        public TopsAction() : base(false)
        {
            AddAction("init", Init);
            AddAction("enter", Enter);
        }

        private ITransactionResult Init(IPlayerData player, object[] args)
        {
            var topName = (string) args[0];
            return InitImpl(player, topName);
        }
        public ITransactionResult Init(IPlayerData player, string topName)
        {
            var result = InitImpl(player, topName);
            if (result.Success)
                RemoteCall("init", topName);
            return result;
        }

        private static ITransactionResult InitImpl(IPlayerData player, string topName)
        {
            var top = player.Handbook.Read<TopData>("tops/" + topName);
            // Init succeeds only when Check is false; a true Check returns failure before GetValue
            // runs.
            if (top.Check(player))
            {
                return (TransactionResult)false;
            }
            // Called for the player before success is reported; its return value is discarded.
            top.GetValue(player);
            return (TransactionResult)true;
        }

        private ITransactionResult Enter(IPlayerData player, object[] args)
        {
            var topName = (string) args[0];
            return EnterImpl(player, topName);
        }
        public ITransactionResult Enter(IPlayerData player, string topName)
        {
            var result = EnterImpl(player, topName);
            if (result.Success)
                RemoteCall("enter", topName);
            return result;
        }

        private static ITransactionResult EnterImpl(IPlayerData player, string topName)
        {
            var result = player.Tops.Enter(player, topName);
            // The outcome from player.Tops.Enter is passed as the result's first argument, with an
            // empty message.
            return new TransactionResult(result, string.Empty);
        }
    }
}
