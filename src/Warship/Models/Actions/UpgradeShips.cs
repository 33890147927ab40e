/*
 * Exposes ship part and weapon upgrades as the upgrade_part and upgrade_weapon actions, delegating
 * both to one ShipsHandlers instance held by the node. After a success, the typed overloads call
 * RemoteCall with the same arguments.
 */
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Handlers;

namespace Warship.Models.Actions
{
	public class UpgradeShips : ActionNode
    {
        private readonly ShipsHandlers _shipsHandlers = new ShipsHandlers();
	    
		public UpgradeShips() : base(false)
		{
            AddAction("upgrade_part", UpgradePart);
            AddAction("upgrade_weapon", UpgradeWeapon);
		}
	    
		public ITransactionResult UpgradePart(IPlayerData player, int shipId, string partName)
		{
			var result = _shipsHandlers.UpgradePart(player, shipId, partName);
		    if (result.Success)
		        RemoteCall("upgrade_part", shipId, partName);
			return result;
		}

	    private ITransactionResult UpgradePart(IPlayerData player, object[] args)
	    {
	        // The ship id arrives boxed as long, so it is unboxed as long before narrowing; a
	        // boxed int would throw.
	        var shipId = (int)(long)args[0];
	        var partName = (string)args[1];
	        return _shipsHandlers.UpgradePart(player, shipId, partName);
	    }
	    
		public ITransactionResult UpgradeWeapon(IPlayerData player, int shipId, string weaponType, string weaponKalibr, string weaponChar)
		{
			var result = _shipsHandlers.UpgradeWeapon(player, shipId, weaponType, weaponKalibr, weaponChar);
		    if (result.Success)
		        RemoteCall("upgrade_weapon", shipId, weaponType, weaponKalibr, weaponChar);
			return result;
		}

	    private ITransactionResult UpgradeWeapon(IPlayerData player, object[] args)
	    {
	        // args needs four entries: the ship id, then weaponType, weaponKalibr and weaponChar
	        // as strings, in the order the typed overload sends them.
	        var shipId = (int)(long)args[0];
	        var weaponType = (string)args[1];
	        var weaponKalibr = (string)args[2];
	        var weaponChar = (string)args[3];
	        return _shipsHandlers.UpgradeWeapon(player, shipId, weaponType, weaponKalibr, weaponChar);
	    }
	}
}
