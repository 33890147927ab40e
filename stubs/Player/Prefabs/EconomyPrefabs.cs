// Stand-in for the Unity player: the economy screens' prefabs (shipyard, bank, chests), with no more in them than the game's code reads of them.
using System.Collections.Generic;
using DrataVia;
using UnityEngine;

namespace UnityPlayer
{
	/// <summary>The prefabs of the shipyard, bank and chest screens whose content the code reads; the rest stay blanks.</summary>
	static class EconomyPrefabs
	{
		public static void Register()
		{
			// UIShipYard.OnSpawn gathers its UIShipYardItem slots (4 rows of 6, ShipYardContent[row * 6 + rank - 1]); each slot
			// reads classOfShip[0..2] and kindOfMoney[0..1]; a ship with a parent recolours the arrow toward it (arrowScript).
			var shipYard = Assets.Prefab<UIShipYard>();
			for (int i = 0; i < 24; i++)
			{
				var slot = Assets.Child<UIShipYardItem>(shipYard, "slot" + i);
				Assets.Set(slot, "classOfShip", new List<Sprite>(Assets.Sprites(3)));
				Assets.Set(slot, "kindOfMoney", new List<Sprite>(Assets.Sprites(2)));
				foreach (var arrow in new[] { slot.arrowLeft, slot.arrowUP, slot.arrowDown })
					Assets.Add<arrowScript>(arrow.transform);
			}

			// UIShipViewFromShipYard.SetupViewShipYard hides bottomPanel for a ship with no parent, the parent buttons with it.
			var shipView = Assets.Prefab<UIShipViewFromShipYard>();
			shipView.goToWorkShip.transform.SetParent(shipView.bottomPanel.transform, false);
			shipView.previewParentShip.transform.SetParent(shipView.bottomPanel.transform, false);

			// UIShipYardStats.BuyShipFunc: successBuy is a pop-up carrying UIPopUpBuyShipSuccess.
			Assets.Set(Assets.Prefab<UIShipYardStats>(), "successBuy", Assets.Part<UIPopUpBuyShipSuccess>("successBuy").gameObject);

			// UIBank: the items tab's panel holds items sold for in-game currency, each reading its order by _codeName.
			var items = Assets.Prefab<UIBank>().panelItems.transform;
			Assets.Set(Assets.Child<UIConsumableShopItem>(items, "repair_hull"), "_codeName", "repair_hull");
			Assets.Set(Assets.Child<UIAmmoShopItem>(items, "bombs"), "_codeName", "bombs");

			// UIBank: the chests tab's panel holds a card per chest kind, each opening the chest view for its _type.
			var chests = Assets.Prefab<UIBank>().panelChests.transform;
			Assets.Set(Assets.Child<UIChestFreeItem>(chests, "bronze"), "_type", ChestsType.bronze);
			Assets.Set(Assets.Child<UIChestBuyItem>(chests, "silver"), "_type", ChestsType.silver);
			Assets.Set(Assets.Child<UIChestBuyItem>(chests, "gold"), "_type", ChestsType.gold);
			Assets.Set(Assets.Child<UIChestProgressItem>(chests, "vip"), "_type", ChestsType.vip);

			// UIMainMenu.OpenCorsairPatentPanel instantiates takeITGoldCorsairPrfb (CorsairTakeGold), which destroys thisPanel,
			// its own root, and fills mainFrame (a RectTransform it resizes) with a corsairDailyBox (CorsairDailyBox) per patent day.
			var takeGold = Assets.Part<CorsairTakeGold>("takeITGoldCorsairPrfb");
			takeGold.thisPanel = takeGold.gameObject;
			takeGold.corsairDailyBox = Assets.Part<CorsairDailyBox>("corsairDailyBox").gameObject;
			Assets.Prefab<UIMainMenu>().takeITGoldCorsairPrfb = takeGold.gameObject;
		}
	}
}
