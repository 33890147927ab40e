// Stand-in for the Unity player: what the tutorial's steps read of the battle screen's prefab and of the tutorial maps.
using DrataVia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityPlayer
{
	/// <summary>The speed slider of the battle controls and the tutorial maps' area; the rest stay blanks.</summary>
	static class TutorialPrefabs
	{
		public static void Register()
		{
			// UIBattle.SelectControl: the shown control's MoveHelper, whose speed slider (_slider, 0..3 as BattleInputCommon
			// clamps the speed) raises EventLogic.Speed (TutorialStep2). The controls are those BattlePrefabs put in the prefab.
			foreach (var control in Assets.Get<Transform[]>(Assets.Prefab<UIBattle>(), "_controls"))
				Assets.Get<Slider>(Assets.Add<MoveHelper>(control), "_slider").maxValue = 3;

			// The tutorial maps (Map_Battle_Tutorial, Map_Battle_Tutorial1x1): the area TutorialStep3 sends the player to, an
			// AreaTrigger on a trigger box 100 ahead of team 0's first spawn point (x -200, facing east).
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (!scene.name.StartsWith("Map_Battle_Tutorial"))
					return;
				var area = new GameObject("tutorialArea");
				area.transform.position = new Vector3(-100, 0, 0);
				var box = area.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(40, 20, 40);
				area.AddComponent<AreaTrigger>();
			};
		}
	}
}
