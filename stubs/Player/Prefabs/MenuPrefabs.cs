// Stand-in for the Unity player: the menu's prefabs, with no more in them than the game's code reads of them.
using System.Collections.Generic;
using Common.Client.Data;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models.Data.Ship;

namespace UnityPlayer
{
	/// <summary>The prefabs of the start and the menu whose content the code reads; the rest stay blanks.</summary>
	static class MenuPrefabs
	{
		public static void Register(CommonData handbook)
		{
			// UINationChoisePanel.Init: a flag button for each nation the shipyard binds (_flagButtons[i]).
			var nations = Assets.Get<UINationChoisePanel>(Assets.Prefab<UIShipYard>(), "_nationsPanel");
			var flags = new List<Button>();
			foreach (var nation in ShipNationsData.CountryToButton.Keys)
				flags.Add(Assets.Child<Button>(nations, nation.ToString()));
			Assets.Set(nations, "_flagButtons", flags);

			// UIHarbor.CreateShips: harborItem is a card prefab carrying UIHarborItem, whose ClassShipSet reads classOfShip[0..2].
			var card = Assets.Part<UIHarborItem>("harborItem");
			Assets.Set(card, "classOfShip", Assets.Sprites(3));
			Assets.Prefab<UIHarbor>().harborItem = card.gameObject;

			// UISettingsMenu: the control choice (below), and a level toggle per GraphicsLevels under boxLevels
			// (levels[App.GraphicsLevel] on show).
			var settings = Assets.Prefab<UISettingsMenu>();
			ControlChoice(settings);
			var levels = Assets.Get<Toggler>(settings, "boxLevels");
			foreach (var level in System.Enum.GetNames(typeof(GraphicsLevels)))
				Assets.Child<Toggle>(levels, level);

			// UIDailyPanel.OnSpawn: a box per daily reward, from dailyAwardBox (DailyAwardsBox) or dailyAwardShipBox (UIDailyAwardShipBox).
			var daily = Assets.Prefab<UIDailyPanel>();
			daily.dailyAwardBox = Assets.Part<DailyAwardsBox>("dailyAwardBox").gameObject;
			daily.dailyAwardShipBox = Assets.Part<UIDailyAwardShipBox>("dailyAwardShipBox").gameObject;

			// UIMoralePopUP: a bonus per morale step from multPrefab (CurrentMoralBonus); the borders take NeededSprites[0..1].
			var morale = Assets.Prefab<UIMoralePopUP>();
			morale.multPrefab = Assets.Part<CurrentMoralBonus>("multPrefab").gameObject;
			morale.NeededSprites = Assets.Sprites(2);

			// UIRatings: a tab per top (topsHeaders[idx], its label the LocText of GetChild(2)), and table rows under tableItems
			// that with the three podium places make the handbook's top size (10 entries: items[i] in SetData).
			var ratings = Assets.Prefab<UIRatings>();
			var tabs = new List<Toggle>();
			foreach (var tab in new[] { "topDamage", "topKills", "topWins" })
			{
				var header = Assets.Get<Toggle>(ratings, tab);
				Assets.Child<Image>(header, "background");
				Assets.Child<Image>(header, "checkmark");
				Assets.Child<LocText>(header, "label");
				tabs.Add(header);
			}
			Assets.Set(ratings, "topsHeaders", tabs);
			var table = Assets.Get<Transform>(ratings, "tableItems");
			for (int i = 4; i <= 10; i++)
				Assets.Child<UIRatingsItem>(table, "place" + i);

			// UIMenuMaterialsButton.OnMenuShow binds the Tapper on the main menu's materials button.
			Assets.Add<Tapper>(Assets.Get<UIMenuMaterialsButton>(Assets.Prefab<UIMainMenu>(), "_materialsButton"));

			// ShipMenuView.Awake: each ship's menu view ("<template>_Menu") reads its sails renderers under lods (sailsRenderers[0]).
			foreach (var ship in handbook.Read<List<WarshipData>>("ships"))
				Assets.Child<SkinnedMeshRenderer>(Assets.Prefab<ShipMenuView>(ship.Template + "_Menu").lods, "sails");
		}

		/// <summary>The settings panels' control choice: a button and a selection mark per TypeControl (_btnControl[0..2], _selections).</summary>
		internal static void ControlChoice(Component panel)
		{
			var controls = new List<Button>();
			var selections = new List<Transform>();
			foreach (var control in System.Enum.GetNames(typeof(TypeControl)))
			{
				controls.Add(Assets.Child<Button>(panel, control));
				selections.Add(Assets.Child<Image>(panel, control + "Selected").transform);
			}
			Assets.Set(panel, "_btnControl", controls.ToArray());
			Assets.Set(panel, "_selections", selections.ToArray());
		}
	}
}
