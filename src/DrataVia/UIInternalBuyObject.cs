/*
 * Buy button for a market order looked up by code name in App.Backend.Orders; a failed lookup
 * deactivates the object and throws before binding. Buy checks the money price against player data
 * and buys for virtual currency. On success it records analytics; when funds fall short it shows a
 * dialog linking to the bank.
 */
using System;
using DrataVia;
using Common.Models.Price;
using UnityEngine;
using Warship.Models.Data.Market;

namespace DrataVia
{
	public class UIInternalBuyObject : UIBuyObject
	{
		protected ShopItem _product;
		protected GameObject _noMoneyPopUp;
		protected MoneyPrice _price;

		protected Localization _localization;

		protected override void Init()
		{
			_localization = Boot.Localization;

			// Any exception from the lookup is replaced by one that names the code and the object.
			try
			{
				_product = App.Backend.Orders[_codeName];
			}
			catch
			{
				gameObject.SetActive(false);
				throw new Exception("Item " + _codeName + " not found in Market. I'm Game object by name : " + gameObject.name);
			}

			_price = _product.Price as MoneyPrice;

			base.Init();
		}

		protected override void Buy()
		{
			if (_price.Check(App.Backend.PlayerData))
			{
				var item = _product.Reward;
				var view = (IRewardView)item;
				// The analytics key has the form buy/<reward type>/<kind>.
				var analyticsKey = string.Format("buy/{0}/{1}", _product.Reward.Type, view?.GetKind());

				var result = App.BuyController.BuyProductForVirtual(_codeName);

				if (result.Success)
				{
					AnalyticsData.ChangeMoney(analyticsKey, _product.Reward.Type == "money" ? "convert" : "buy", _price, name);

					// Money rewards are logged twice: first as a convert of the price, then as a
					// buy entry under the reward's kind with the reward value negated.
					if (_product.Reward.Type == "money")
					{
						var second = new MoneyPrice() { Kind = view?.GetKind(), Value = -view.GetValue() };
						AnalyticsData.ChangeMoney(analyticsKey, "buy", second, name);
					}
				}
			}
			else
			{
				NotEnoughMoney();
			}
		}

		protected virtual void NotEnoughMoney()
		{
			App.UI.DialogWindow.ShowMessageLink(
				_localization.Get("popup_nomoney_description"),
				_localization.Get("popup_nomoney_ref"),
				() =>
				{
					// Opens the bank on the currency kind of this item's price.
					App.UI.ShowBank(_price.Kind);
				});
		}
	}
}
