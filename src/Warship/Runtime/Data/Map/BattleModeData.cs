/*
 * Plain settings for a battle mode: bot and friendly-fire switches, player limits, morale
 * decrease, fleet list and several phase times.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Warship.Runtime.Data.Map {
	public class BattleModeData {
		public bool Bots { get; set; }
		public bool FriendlyFire { get; set; }
		public int MatchTime { get; set; }
		public int MaxPlayers { get; set; }
		public int MinPlayers { get; set; }
		public int MoraleDec { get; set; }
		public List<int> Fleet { get; set; }
		public int GatheringTime { get; set; }
		public int LoadingTime { get; set; }
		public int StartTime { get; set; }
	}
}
