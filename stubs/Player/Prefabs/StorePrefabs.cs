// Stand-in for the Unity player: the real-money screens' prefabs, with no more in them than the game's code reads of them.
using System.Collections.Generic;
using DrataVia;
using UnityEngine;

namespace UnityPlayer
{
	/// <summary>The prefabs of the bank, the starter offer and the menu's buy popups whose content the code reads.</summary>
	static class StorePrefabs
	{
		public static void Register()
		{
			// UIOffer.UpdateOffer: an image per offer in listImages, named after the offer's template; a StartKitItem
			// (StarterKitUnit) per money reward.
			var offer = Assets.Prefab<UIOffer>();
			offer.listImages = new List<Sprite> { new Sprite { name = "offer_1" }, new Sprite { name = "offer_2" } };
			offer.StartKitItem = Assets.Part<StarterKitUnit>("StartKitItem").gameObject;

			// UIMainMenu.BuyPremiumFunc / OpenCorsairPatentPanel instantiate premiumPopUp (UIPopUpPremium) and
			// buyCorsairPopup (CorsairBuyPopUp); each popup destroys thisPanel, its own root.
			var menu = Assets.Prefab<UIMainMenu>();
			var premium = Assets.Part<UIPopUpPremium>("premiumPopUp");
			premium.thisPanel = premium.gameObject;
			menu.premiumPopUp = premium.gameObject;
			var corsair = Assets.Part<CorsairBuyPopUp>("buyCorsairPopup");
			corsair.thisPanel = corsair.gameObject;
			menu.buyCorsairPopup = corsair.gameObject;

			// UIBank: the gold tab's panel holds a product sold for real money (UIResourceShopProduct, _codeName gold_1).
			var gold = Assets.Child<UIResourceShopProduct>(Assets.Prefab<UIBank>().panelGold.transform, "gold_1");
			Assets.Set(gold, "_codeName", "gold_1");
		}
	}
}
