/*
 * Exposes installing a part and buying a premium part on a ship as actions, delegating both to the
 * static ShipPartHandlers methods. After a success, the typed overloads also call RemoteCall with
 * the same arguments.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Handlers;

namespace Warship.Models.Actions
{
	public class PartActions: ActionNode
	{
		public PartActions() : base(false)
		{
		    AddAction("buy_premium", BuyPremiumPart);
            AddAction("install_part", InstallPart);
		}
	    
		public ITransactionResult InstallPart(IPlayerData player, int shipId, string partName, string activatingPartName)
		{
			var result = ShipPartHandlers.InstallPart(player, shipId, partName, activatingPartName);
		    if (result.Success)
		        RemoteCall("install_part", shipId, partName, activatingPartName);
			return result;
		}

	    private ITransactionResult InstallPart(IPlayerData player, object[] args)
	    {
	        // Numeric arguments arrive boxed as long. Unboxing must name that exact type before
	        // narrowing, so a boxed int here would throw InvalidCastException.
	        var shipId = (int)(long)args[0];
	        var partName = (string)args[1];
	        var activatingPartName = (string)args[2];
	        return ShipPartHandlers.InstallPart(player, shipId, partName, activatingPartName);
	    }
	    
		public ITransactionResult BuyPremiumPart(IPlayerData player, int shipId, string partName, string premiumPartName)
		{
			var result = ShipPartHandlers.BuyPremiumPart(player, shipId, partName, premiumPartName);
		    if (result.Success)
		        RemoteCall("buy_premium", shipId, partName, premiumPartName);
			return result;
		}
	    private ITransactionResult BuyPremiumPart(IPlayerData player, object[] args)
	    {
	        var shipId = (int)(long)args[0];
	        var partName = (string)args[1];
	        var premiumPartName = (string)args[2];
			return ShipPartHandlers.BuyPremiumPart(player, shipId, partName, premiumPartName);
		}
	}
}
