/*
 * Handles buying and installing ship skins and flags. Buying reads a SkinItemData from the
 * handbook at skins/{ship}/{kind}/{index} and lets it perform the purchase. Installing checks the
 * index against the list the player state keeps at ships/{ship}/{kind}, then writes it to the
 * ship's skin or flag slot.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Skins;

namespace Warship.Models.Actions
{
	public class SkinActions: ActionNode
	{
		public SkinActions() : base(false)
        {
            AddAction("buy_skin", BuySkin);
            AddAction("install_skin", InstallSkin);
        }
	    

	    private ITransactionResult InstallSkin(IPlayerData player, params object[] args)
	    {
	        // All three arguments come from a raw array: the ship id and index boxed as long, the
	        // kind as a string.
	        var shipId = (int)(long)args[0];
	        var kind = (string) args[1];
	        var skinIdx = (int) (long) args[2];
	        return InstallSkinItem(player, shipId, kind, skinIdx);
	    }
	    
		public ITransactionResult InstallSkin(IPlayerData player, int shipId, string kind, int skinIdx)
		{
			var result = InstallSkinItem(player, shipId, kind, skinIdx);
		    if (result.Success)
		        RemoteCall("install_skin", shipId, kind, skinIdx);
			return result;
		}

	    private static ITransactionResult InstallSkinItem(IPlayerData player, int shipId, string kind, int skinIdx)
	    {
	        var installedSkins = player.Read<List<int>>($"ships/{shipId}/{kind}");
	        // A missing list is reported as a missing ship.
	        if (installedSkins == null)
	        {
	            return new TransactionResult(false, "Not found ship");
	        }
	        if (!installedSkins.Contains(skinIdx))
	        {
	            return new TransactionResult(false, "Skin not bought");
	        }
	        // Only the exact kind skins writes to skin; any other kind, such as flags, writes to
	        // flag. So ship 3 with kind skins and index 2 sets ships/3/skin to 2.
	        var pathType = kind == "skins" ? "skin" : "flag"; 
            return player.Transaction($"ships/{shipId}/{pathType}", (int? oldSkin) => skinIdx);
	    }
	    
		private ITransactionResult BuySkin(IPlayerData player, params object[] args)
		{
		    var shipId = (int)(long)args[0];
		    var kindName = (string) args[1];
		    var skinIdx = (int) (long) args[2];
            return BuySkinItem(player, shipId, kindName, skinIdx);
		}
	    
		public ITransactionResult BuySkin(IPlayerData player, int shipId, string kindName, int skinIdx)
		{
		    var result = BuySkinItem(player, shipId, kindName, skinIdx);
		    if (result.Success)
		        RemoteCall("buy_skin", shipId, kindName, skinIdx);
		    return result;
		}

	    private static ITransactionResult BuySkinItem(IPlayerData player, int shipId, string kindName, int skinIdx)
        {
            var skinItem = player.Handbook.Read<SkinItemData>($"skins/{shipId}/{kindName}/{skinIdx}");
            return skinItem.Buy(player);
        }
	}
}
