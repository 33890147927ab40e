// Stand-in for the Unity player: the battle's prefabs, with no more in them than the game's code reads of them.
using System.Collections.Generic;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

namespace UnityPlayer
{
	/// <summary>The prefabs of the battle (its panels are made at the start too) whose content the code reads; the rest stay blanks.</summary>
	static class BattlePrefabs
	{
		public static void Register()
		{
			// UISettingsBattle.OnSpawn: the control choice (_btnControl[0..2]).
			MenuPrefabs.ControlChoice(Assets.Prefab<UISettingsBattle>());
		}
	}
}
