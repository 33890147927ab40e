// Stand-in for the Unity player: the workshop's prefabs, with no more in them than the game's code reads of them.
using DrataVia;
using UnityEngine;

namespace UnityPlayer
{
	/// <summary>The workshop's prefabs whose content the code reads; the rest stay blanks.</summary>
	static class WorkshopPrefabs
	{
		public static void Register()
		{
			// UICustomization.Init (the workshop's paint tab): _itemsMaxOnscreenCount cells from _uiItemPrefab, each carrying
			// UICustomizationItem whose Init binds the Tapper on it; its list (_listContainer) reads its viewport bounds.
			var customization = Assets.Get<UICustomization>(Assets.Prefab<UIWorkshop>(), "customization");
			var item = Assets.Part<UICustomizationItem>("customizationItem");
			Assets.Add<Tapper>(item);
			Assets.Set(customization, "_uiItemPrefab", item.gameObject);
			Engine.FillSerializedFields(Assets.Get<FixedSizeListHorizontal>(customization, "_listContainer"));
		}
	}
}
