// Stand-in for the Unity player: the meta screens' prefabs (settings, rate the game) and the UI root's dialog window, with no more in them than the game's code reads of them.
using System;
using System.Collections.Generic;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

namespace UnityPlayer
{
	/// <summary>The prefabs of the settings and rate-the-game screens whose content the code reads; the rest stay blanks.</summary>
	static class MetaPrefabs
	{
		public static void Register()
		{
			// UISettingsMenu.OnSpawn: a language flag (UILangFlag on a Toggle) per language under boxFlags, shown when the
			// localization has it; a flag switched on sets the language.
			var flags = Assets.Get<Toggler>(Assets.Prefab<UISettingsMenu>(), "boxFlags");
			foreach (LocLang language in Enum.GetValues(typeof(LocLang)))
			{
				if (language == LocLang.unknown)
					continue;
				var flag = Assets.Child<Toggle>(flags, language.ToString());
				Assets.Set(Assets.Add<UILangFlag>(flag), "language", language);
			}

			// UIRateStars.OnSpawn: the stars (UIRateStarItem) under stars, in order.
			var stars = Assets.Get<Transform>(Assets.Prefab<UIRateStars>(), "stars");
			for (int i = 1; i <= 5; i++)
				Assets.Child<UIRateStarItem>(stars, "star" + i);
		}

		/// <summary>
		/// The UI root's dialog window, a scene object saved hidden (it shows itself when asked); its reward list
		/// (UIResorceView) shows its hidden _items slots in order.
		/// </summary>
		public static UIDialogWindow DialogWindow(Transform root)
		{
			var dialog = new GameObject("dialogWindow", typeof(RectTransform));
			dialog.SetActive(false);
			dialog.transform.SetParent(root, false);
			var resources = new GameObject("resources", typeof(RectTransform)).AddComponent<UIResorceView>();
			resources.transform.SetParent(dialog.transform, false);
			var items = new List<UIResourceViewItem>();
			for (int i = 1; i <= 3; i++)
			{
				var item = new GameObject("item" + i, typeof(RectTransform)).AddComponent<UIResourceViewItem>();
				item.gameObject.SetActive(false);
				item.transform.SetParent(resources.transform, false);
				items.Add(item);
			}
			Assets.Set(resources, "_items", items);
			var window = dialog.AddComponent<UIDialogWindow>();
			Assets.Set(window, "_resources", resources);
			return window;
		}
	}
}
