using System;

using Common.Models.CommonResources;
using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Results;

using Warship.Models.Data.Procedure;

namespace Warship.Models.Handlers
{
    class ProcedureHandler
    {
        /// <summary>
        /// Fills the resource up to its maximum. The procedure's money price is for the span from
        /// Default to Maximum; the missing share of it is charged, rounded up, as the morale popup
        /// shows it. With price 100, maximum 100 and default 50, a value of 75 costs 50.
        /// </summary>
        public ITransactionResult RestoreResource(IPlayerData player, string procedureId, string resourceName)
        {
            var procedure = player.Handbook.Read<RestoreMoraleData>("procedures/" + procedureId);
            var resource = player.Handbook.Read<RecoveryResource>("resources/" + resourceName);
            var price = (MoneyPrice) procedure.Price;

            var missing = resource.Maximum - resource.GetValue(player);
            var share = missing / ((double) resource.Maximum - resource.Default);
            var cost = new MoneyPrice
            {
                Kind = price.Kind,
                Value = (int) Math.Ceiling((float) (share * price.Value))
            };

            var paid = (TransactionResult) cost.Pay(player);
            if (!paid.Success)
            {
                return paid;
            }

            return paid + resource.Change(player, missing);
        }
    }
}
