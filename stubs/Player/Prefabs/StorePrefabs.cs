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
			var offer = Shared<UIOffer>();
			offer.listImages = new List<Sprite> { new Sprite { name = "offer_1" }, new Sprite { name = "offer_2" } };
			offer.StartKitItem = Assets.Part<StarterKitUnit>("StartKitItem").gameObject;

			// UIMainMenu.BuyPremiumFunc / OpenCorsairPatentPanel instantiate premiumPopUp (UIPopUpPremium) and
			// buyCorsairPopup (CorsairBuyPopUp); each popup destroys thisPanel, its own root.
			var menu = Shared<UIMainMenu>();
			var premium = Popup<UIPopUpPremium>("premiumPopUp");
			premium.thisPanel = premium.gameObject;
			menu.premiumPopUp = premium.gameObject;
			var corsair = Popup<CorsairBuyPopUp>("buyCorsairPopup");
			corsair.thisPanel = corsair.gameObject;
			menu.buyCorsairPopup = corsair.gameObject;

			// UIBank: the gold tab's panel holds a product sold for real money (UIResourceShopProduct, _codeName gold_1).
			var gold = Assets.Child<UIResourceShopProduct>(Shared<UIBank>().panelGold.transform, "gold_1");
			Assets.Set(gold, "_codeName", "gold_1");
		}

		/// <summary>A UI prefab carrying T that the menu refers to: its blank buttons are RectTransforms, as the bound buttons are.</summary>
		static T Popup<T>(string name) where T : Component
		{
			return Engine.CreatePrefab(name, typeof(RectTransform), typeof(T)).GetComponent<T>();
		}

		/// <summary>The prefab of T another area registered already, else a new blank one registered now, so both add to one prefab.</summary>
		static T Shared<T>() where T : Component
		{
			var prefab = AssetBundle.LoadFromFile(typeof(T).Name).LoadAsset<T>(typeof(T).Name);
			Engine.RegisterAsset(typeof(T).Name, prefab.gameObject);
			return prefab;
		}
	}
}
