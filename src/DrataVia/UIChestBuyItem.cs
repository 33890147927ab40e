/*
 * A chest slot that shows a buy button when none of its chests remain and the open button
 * otherwise. Pressing buy checks the price of the backend order chest_<kind> against player data
 * and buys it for virtual currency. On success it records analytics and logs each reward, then
 * opens the chest view. A failed check shows a dialog linking to the bank.
 */
using DrataVia;
using Common.Models.Price;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DrataVia
{
	public class UIChestBuyItem : UIChestItem
	{
		[SerializeField]
		private Button _buyBtn;

		[SerializeField] private Text _buyBtnTxt;
		[SerializeField] private Image _buyBtnImg;
		
		private MoneyPrice _price;

		protected override void Init()
		{
			// base.Init runs first because it sets _kind, which the order lookup below needs.
			base.Init();
			InitBuyChest();
		}

		private static int _counter = 0;

		private void InitBuyChest()
		{
			_localization.OnChanged += UpdateLocalization;

			// The order key is built from the kind, for example chest_gold.
			_price = App.Backend.Orders["chest_" + _kind].Price as MoneyPrice;

			App.UIManager.Bind(_buyBtn, UIEnums.UIChestBuyItem_Buy, () =>
			{
				var analyticsKey = string.Format("buy/chest/{0}", _kind);
				if (_price.Check(App.Backend.PlayerData))
				{
					var result = App.BuyController.BuyProductForVirtual("chest_" + _kind);
					if (result.Success)
					{
						AnalyticsData.ChangeMoney(analyticsKey, "buy", _price, name);

						foreach (var item in result.Result)
						{
							Debug.Log(string.Format("{0} buy chest result: key = {1}, value = {2}", name, item.Key, item.Value));
						}
					}

					// Runs after any passing price check, whether or not the purchase succeeded.
					App.UI.ChestView.Init(_type, true);
				}
				else
				{
					NotEnoughMoney();
				}

			}, null, ++_counter);
			UpdateLocalization();

			_buyBtnTxt.text = _price.Value.ToString();
			_buyBtnImg.sprite = App.ViewData.GetNamedIcon(_price.Kind);
		}

		protected virtual void NotEnoughMoney()
		{
			App.UI.DialogWindow.ShowMessageLink(
				_localization.Get("popup_nomoney_description"),
				_localization.Get("popup_nomoney_ref"),
				 () =>
				 {
					 App.UI.ShowBank(_price.Kind);
				 });
		}

		private void UpdateLocalization()
		{

		}

		protected override void OnUpdateRemain()
		{
			base.OnUpdateRemain();

			// With 0 left, buy replaces open; any positive count shows open instead.
			if(_remain < 1)
			{
				_buyBtn.gameObject.SetActive(true);
				_openBtn.gameObject.SetActive(false);
			}
			else
			{
				_openBtn.gameObject.SetActive(true);
				_buyBtn.gameObject.SetActive(false);
			}
		}
	}
}
