using UnityEngine;
using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Reward;
using Common.Models.Results;
namespace DrataVia
{
	/// <summary>
	/// Ui buy controller.
	/// </summary>
	public class UIBuyController : BaseObj
	{
		/// <summary>
		/// The product data.
		/// </summary>
		ProductData productData;
		
		public UIBuyController()
		{
		}				
		
		/// <summary>
		/// Buies the product for real.
		/// </summary>
		/// <param name="product">Product.</param>
		public void BuyProductForReal(ProductData product)
		{						
			// Kept for the success handler; a second purchase started before the first finishes
			// overwrites it.
			productData = product;			
			App.Purchaser.Buy(product,HandleBuyForRealSuccess,HandleBuyForRealFailure);			
		}
		
		/// <summary>
		/// Buies the product for virtual.
		/// </summary>
		/// <returns>The product for virtual.</returns>
		/// <param name="codeName">Code name.</param>
		public ITransactionResult BuyProductForVirtual(string codeName)
		{								
			return App.Backend.Actions.Market.BuyItem(App.Backend.PlayerData, "orders", codeName);
		}

		/// <summary>
		/// Handles the buy for real success.
		/// </summary>
		protected virtual void HandleBuyForRealSuccess()
		{
			OnSuccesfulPurchase();
		}
		
		/// <summary>
		/// Handles the buy for real failure.
		/// </summary>
		protected virtual void HandleBuyForRealFailure()
		{							
		}

		/// <summary>
		/// Raises the succesful purchase event.
		/// </summary>
		protected virtual void OnSuccesfulPurchase()
		{
			// Reports the purchase to Facebook before the reward analytics.
			FacebookSDK.Purchased(productData, false);
			
			Reward reward = productData.GetReward();
			
			string _itemId = string.Format("inapp/{0}", productData.id);
			string _location = "inapp";		
			
			switch (reward.Type)
			{
			case "money":
				MoneyReward mr = (MoneyReward)reward;
				// The amount is negated for the analytics call; MoneyPrice normally holds a cost,
				// so the sign shows money coming in.
				MoneyPrice price = new MoneyPrice() { Kind = mr.Kind, Value = -mr.Value, Type=mr.Type };							
				
				AnalyticsData.ChangeMoney(_itemId, _location, price, name);
				break;
				case "premium":
				// Premium value is in seconds and is sent as whole minutes: 5400 s gives 90.
				int value = ((Warship.Models.Rewards.PremiumReward)reward).Value/60;				
				AnalyticsData.PremiumAdd(value);				
				break;
				case "and":
				AndReward ar = reward as AndReward;
				// An "and" reward that is not an AndReward leaves the list null, and the count
				// throws.
				var list = ar is AndReward? ar.Rewards : null;
				int size = list.Count;					
				for (int i = 0; i < size; i++)
				{
					if(list[i].Type == "money")
					{
						MoneyReward moneyReward = (MoneyReward)list[i];
						MoneyPrice moneyPrice = new MoneyPrice() { Kind = moneyReward.Kind, Value = -moneyReward.Value, Type=moneyReward.Type };							
						
						AnalyticsData.ChangeMoney(_itemId, _location, moneyPrice, name);
					}
					else if(list[i].Type == "premium")
					{						
						int minutes = ((Warship.Models.Rewards.PremiumReward)list[i]).Value/60;
						AnalyticsData.PremiumAdd(minutes);
					}
					
				}
				break;
			}
		}

	}
	
}
