/*
 * Buys an item from one of four fixed stores. It reads the item at {store}/{item} from the
 * handbook and lets the item perform the purchase.
 */
using System.Linq;
using Common.Models.Data;
using Common.Models.Results;
using Warship.Models.Data.Market;

namespace Warship.Models.Actions
{
	public class MarketActions: ActionNode
	{
	    /// <summary>
	    /// Store names double as the first handbook path segment, so only these four roots can be
	    /// read; matching is exact and case-sensitive.
	    /// </summary>
	    private readonly string[] AvailableStores = {"purchases", "shipyard", "shop", "orders"};
	    
		public MarketActions() : base(false)
		{
            AddAction("buy_item", BuyItem);
		}

	    private ITransactionResult BuyItem(IPlayerData player, params object[] args)
	    {
	        var shopName = (string)args[0];
	        var itemName = (string)args[1];
		    // For example, shop and sword reads shop/sword, while any unlisted store fails before
		    // any read.
		    if (!AvailableStores.Contains(shopName))
		    {
		        return (TransactionResult)false;
		    }
			return BuyShopItem(player, shopName, itemName);
		}
	    
		public ITransactionResult BuyItem(IPlayerData player, string shopName, string itemName)
		{
		    if (!AvailableStores.Contains(shopName))
		    {
		        return (TransactionResult)false;
		    }
		    
		    var result = BuyShopItem(player, shopName, itemName);
		    if (result.Success)
		        RemoteCall("buy_item", shopName, itemName);
			return result;
		}

	    private static ITransactionResult BuyShopItem(IPlayerData player, string shopName, string itemName)
	    {
	        var shopItem = player.Handbook.Read<ShopItem>($"{shopName}/{itemName}");
	        return shopItem.Buy(player);
	    }
	}
}
