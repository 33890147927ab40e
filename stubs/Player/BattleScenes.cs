// Stand-in for the Unity player: the battle map scenes, with no more in them than the game's code reads.
using DrataVia;
using UnityEngine;

namespace UnityPlayer
{
	/// <summary>A battle map: MapBattle with its team spawn points and the bots' waypoints; the rest of the map stays blank.</summary>
	static class BattleScenes
	{
		/// <summary>Slots per team: the largest battle mode (handbook battle_modes) has 8 players.</summary>
		const int TeamSlots = 4;

		public static void Build(string name)
		{
			var map = new GameObject(name).AddComponent<MapBattle>();

			// MapBattle.FindSpawns: a child of teamSpawns per team, its SpawnPoints taken by Player.SpawnShip by spawn index.
			// At the handbook's map spawn points (maps.json): team 0 at x -200, team 1 at x 200, facing each other (east,
			// west); slot i 40 further along z (the room's spawn positions).
			var spawns = Node(map.transform, "teamSpawns");
			for (int team = 0; team < 2; team++)
			{
				var side = Node(spawns, "team" + team);
				for (int i = 0; i < TeamSlots; i++)
				{
					var point = Node(side, "spawn" + i);
					point.gameObject.AddComponent<SpawnPoint>();
					point.localPosition = new Vector3(team == 0 ? -200 : 200, 0, 40 * i);
					point.localRotation = Quaternion.Euler(0, team == 0 ? 90 : 270, 0);
				}
			}
			Assets.Set(map, "teamSpawns", spawns);

			// MapBattle.FindBotTestSpawnPoints: each child of botWaypointsParent is a waypoint BotMove sails to
			// (the first within 800 of the centre, the next 150 to 600 from the bot).
			var waypoints = Node(map.transform, "botWaypoints");
			foreach (var at in new[] { new Vector3(0, 0, 0), new Vector3(-250, 0, -250), new Vector3(250, 0, -250), new Vector3(250, 0, 250), new Vector3(-250, 0, 250) })
				Node(waypoints, "waypoint").localPosition = at;
			Assets.Set(map, "botWaypointsParent", waypoints);
		}

		static Transform Node(Transform parent, string name)
		{
			var node = new GameObject(name).transform;
			node.SetParent(parent, false);
			return node;
		}
	}
}
