/*
 * Holds battle room settings and converts them to and from the Hashtable used as Photon room
 * properties. ToHashtable adds an open flag, a revision number and a timestamp, and may replace
 * the configured map with a random one. FromHashtable reads back only the map, mode, player-count
 * and timing keys, and leaves each missing key at its field default.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;

using Common.Models.Data;

namespace DrataVia {
	[Serializable]
	public class RoomProps {
		private static RoomProps def = new RoomProps();
		/// <summary>
		/// Key names that ToHashtable also writes; MaxPlayers, the timing keys and t are not in
		/// this list.
		/// </summary>
		public static string[] LobbyFields = {
			"map",
			"mode",
			"revnum",
			"open",
			"tutorial"
		};
		public MapsBattle map;
		public BattleModes mode;
		public int maxPlayers = 10;
		public int gatheringTime = 15;
		public int loadingTime = 60;
		public int startTime = 3;
		public int matchTime = 600;
		public bool useRandomMap = true;
		public RoomProps() { }

		/// <summary>
		/// One shared instance with public mutable fields, so a change made through it is seen by
		/// every caller.
		/// </summary>
		public static RoomProps Default {
			get { return def; }
		}

		public Hashtable ToHashtable(int revnum) {
			List<int> maps = new List<int>();
			// Candidates are enum values 0 through 5 minus the two tutorial maps, so at most four
			// remain; values of 6 or above are never picked at random.
			for (int i = 0; i < 6; i++) {
				MapsBattle mapId = (MapsBattle)i;
				if (mapId == MapsBattle.Map_Battle_Tutorial || mapId == MapsBattle.Map_Battle_Tutorial1x1) continue;
				maps.Add(i);
			}
			int mapIndex = (int)map;
			if (useRandomMap) {
				// Random.Range with int arguments excludes the upper bound, so index always falls
				// inside maps.
				int index = UnityEngine.Random.Range(0, maps.Count);
				mapIndex = maps[index];
			}
			// Time the table was built, stored under the key t.
			int t = TimeUtils.GetUnixTimeStamp();
			return new Hashtable {
				{"open", 1},
				{"map", mapIndex},
				{"mode", (int)mode},
				{"MaxPlayers", maxPlayers},
				{"GatheringTime", gatheringTime},
				{"LoadingTime", loadingTime},
				{"StartTime", startTime},
				{"MatchTime", matchTime},
				{"revnum", revnum},
				{"t", t}
			};
		}

		/// <summary>
		/// Each present value is unboxed with (int), so a key holding any other boxed type throws
		/// InvalidCastException; open, revnum and t are not read.
		/// </summary>
		public static RoomProps FromHashtable(Hashtable table) {
			RoomProps props = new RoomProps();
			if (table.ContainsKey("map")) props.map             = (MapsBattle)(int)table["map"];
			if (table.ContainsKey("mode")) props.mode           = (BattleModes)(int)table["mode"];
			if (table.ContainsKey("MaxPlayers")) props.maxPlayers   = (int)table["MaxPlayers"];
			if (table.ContainsKey("GatheringTime")) props.gatheringTime  = (int)table["GatheringTime"];
			if (table.ContainsKey("LoadingTime")) props.loadingTime   = (int)table["LoadingTime"];
			if (table.ContainsKey("StartTime")) props.startTime      = (int)table["StartTime"];
			if (table.ContainsKey("MatchTime")) props.matchTime      = (int)table["MatchTime"];
			return props;
		}
	}
}
