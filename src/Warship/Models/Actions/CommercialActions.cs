/*
 * Adds a "view" action to the "take" action inherited from PeriodicActions. Each successful view
 * raises by one the handbook counter kept under this node's Name, and the typed overload also
 * passes "view" to RemoteCall.
 */
using Common.Models.Counter;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Chest;
using Warship.Models.Data.Market;

namespace Warship.Models.Actions
{
    public class CommercialActions : PeriodicActions
	{
        public CommercialActions()
		{
            AddAction("view", ViewCommercial);
        }

	    private ITransactionResult ViewCommercial(IPlayerData player, object[] args)
	    {
	        return ViewCommercialHandler(player);
	    }

	    public ITransactionResult ViewCommercial(IPlayerData player)
        {
            var result = ViewCommercialHandler(player);
            if (result.Success)
                RemoteCall("view");
            return result;
        }

        private ITransactionResult ViewCommercialHandler(IPlayerData player)
        {
            // The path depends on Name: a node named ads reads awards/ads/counters/userViews.
            var viewCounter = player.Handbook.Read<PeriodCounter>($"awards/{Name}/counters/userViews");
            return viewCounter.Change(player, 1);
        }
	}
}
