/*
 * Wraps one market purchase item together with a store product that may be attached later in prod.
 * The id and type come from the item's price. Display fields come from the product's metadata,
 * with fixed placeholder text while prod is null. Reward figures come from the item's reward, and
 * a sale window set through SetDateTimes is checked against UTC now.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using Common.Models.Reward;
using Common.Models.Condition;
using Warship.Models.Data.Market;

namespace DrataVia
{
	public class ProductData 
	{
		public string id;
		public ProductType type;
		public PurchaseItem item;
		public Product prod;

		public ProductData(PurchaseItem item) 
		{
			this.item = item;
			id = item.Price.Product;
			// The numeric type is cast straight to the store enum, so the item's values must match
			// its members.
			type = (ProductType)item.Price.ProductType;
		}

		/// <summary>
		/// Zero until a store product is attached.
		/// </summary>
		public decimal localizedPrice
		{
			get
			{
				if (prod == null)
					return 0;
				else
					return prod.metadata.localizedPrice;
			}
		}

		/// <summary>
		/// Returns fixed placeholder text until prod is set; the fields below behave the same way.
		/// </summary>
		public string localizedPriceString
		{
			get
			{
				if (prod == null)
					return "ХХ руб.";
				else
					return prod.metadata.localizedPriceString;
			}
		}

		public string localizedTitle
		{
			get
			{
				if (prod == null)
					return "Подарочек";
				else
					return prod.metadata.localizedTitle;
			}
		}

		public string localizedDescription
		{
			get
			{
				if (prod == null)
					return "Крутая штука";
				else
					return prod.metadata.localizedDescription;
			}
		}

		public string isoCurrencyCode
		{
			get
			{
				if (prod == null)
					return "руб.";
				else
					return prod.metadata.isoCurrencyCode;
			}
		}

		public int GetBonus()
		{
			return item.Bonus;
		}

		public Common.Models.Reward.Reward GetReward()
		{
			return item.Reward;
		}

		public int GetMoney()
		{
			return item.Reward.GetMoney();
		}

		public int GetSilver()
		{
			return item.Reward.GetSilver();
		}

		public int GetGold()
		{
			return item.Reward.GetGold();
		}

		public int GetPoint()
		{
			return item.Reward.GetPoint();
		}

		public string GetTemplate()
		{
			return item.Template;
		}

		/// <summary>
		/// Each type-specific getter returns 0 for other reward types; for example, a ship-buy
		/// reward gives a period of 0.
		/// </summary>
		public int GetPeriod()
		{
			return (item.Reward is Warship.Models.Rewards.PremiumReward) ? (item.Reward as Warship.Models.Rewards.PremiumReward).Value : 0;
		}

		public int GetCounter()
		{
			return (item.Reward is CounterReward) ? (item.Reward as CounterReward).Value : 0;
		}

		public int GetShipId()
		{
			return (item.Reward is Warship.Models.Rewards.ShipBuyReward) ? (item.Reward as Warship.Models.Rewards.ShipBuyReward).Model : 0;
		}

	    /// <summary>
	    /// An item with no condition is always available.
	    /// </summary>
	    public bool GetConditionResult()
	    {
	        if (item.Condition != null)
	            return item.Condition.Check(App.Backend.PlayerData);
	        else
	            return true;
	    }

	    public DateTime StartDT { get; private set; }
	    public DateTime EndDT { get; private set; }

	    /// <summary>
	    /// Negative once the end has passed; both times must be UTC to compare with
	    /// DateTime.UtcNow.
	    /// </summary>
	    public TimeSpan GetTimeLeft()
	    {
	        return EndDT - DateTime.UtcNow;
	    }

	    public void SetDateTimes(DateTime startDT, DateTime endDT)
	    {
	        StartDT = startDT;
	        EndDT = endDT;
	    }

	    /// <summary>
	    /// The start is inclusive and the end exclusive. If SetDateTimes was never called, both
	    /// times are default, the window is empty and the result is false.
	    /// </summary>
	    public bool IsInTimeSpan()
	    {
	        return DateTime.UtcNow >= StartDT && DateTime.UtcNow < EndDT;
	    }
	}
}
